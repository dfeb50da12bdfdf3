/*
 * Starts a billing call on one Java class, posted onto the current activity's UI thread.
 */
using UnityEngine;

public class Pay360SDKAndroid
{
	private static Pay360SDKAndroid _instance;
	private AndroidJavaClass klass = new AndroidJavaClass("com.sdk.test.offline.SDK360Activity");

	public static Pay360SDKAndroid Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new Pay360SDKAndroid();
			}
			return _instance;
		}
	}
	
	public void DoBilling(string gameObjectName, string Number,string callBack)
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			// The Java call takes the activity, a false flag, then callBack, Number and
			// gameObjectName, which is a different order from this method's parameters.
			klass.CallStatic("doSDKPay",curActivity,false,callBack, Number,gameObjectName);
		}));
	}

}
