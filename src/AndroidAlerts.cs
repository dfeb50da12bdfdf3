/*
 * Forwards alert, exit and mail requests from Unity to static methods of one Java class.
 * ExitWithCallBack, AlertToast and SendMail each look up the current Unity activity and post the
 * Java call onto that activity's UI thread, with the activity as its first argument.
 */
using UnityEngine;

public class AndroidAlerts
{
	private static AndroidAlerts _instance;
	private AndroidJavaClass klass = new AndroidJavaClass("com.example.net.sdk.tool.alert.MainActivity");

	/// <summary>
	/// Created on first read and reused after that, so every caller shares the one Java class
	/// handle.
	/// </summary>
	public static AndroidAlerts Instance {
		get {
			if(_instance == null)
			{
				_instance = new AndroidAlerts();
			}
			return _instance;
		}
	}

	
	public void ExitWithCallBack(string gameObject,string callBack)
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// The lambda captures curActivity and runs later on the UI thread, so this method returns
		// before the Java side acts.
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			klass.CallStatic("ExitWithCallBack", curActivity, gameObject, callBack);
		}));
	}

	public void AlertToast(string tipString)
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			klass.CallStatic("AlertToast", curActivity, tipString);
		}));
	}

	public void beliveAllSSL()
	{
		klass.CallStatic("beliveAllSSL");
	}

	public void SendMail(string emailAdress)
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			klass.CallStatic("SendMail", curActivity, emailAdress);
		}));
	}
}
