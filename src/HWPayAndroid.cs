/*
 * Wraps static methods of one Java class for login, payment, order id and exit. doLogin, Pay and
 * ExitWithCallBack each read the current activity from UnityPlayer and post the Java call onto the
 * UI thread with the activity first; orderId calls straight through on the calling thread.
 */
using UnityEngine;

public class HWPayAndroid
{
	private static HWPayAndroid _instance;
	private AndroidJavaClass klass = new AndroidJavaClass("net.SOLTARIX.huawei.UnityEntry");

	public static HWPayAndroid Instance {
		get {
			if(_instance == null)
			{
				_instance = new HWPayAndroid();
			}
			return _instance;
		}
	}
	public void doLogin()
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			klass.CallStatic ("doLogin",curActivity);
		}));
	}

	public string orderId
	{
		get{
			// Unlike the other members, this runs synchronously and returns the Java string
			// directly.
			return klass.CallStatic<string>("OrderId");
		}
	}
	public void Pay(string price,string productName, string productDesc, string orderId,
	                string productId, string gameObject,string callBack)
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			// Arguments reach Java in the same order as this method's parameters, with the
			// activity prepended.
			klass.CallStatic ("Pay",curActivity, price, productName, productDesc, orderId, productId, gameObject, callBack);
		}));
	}
	public void ExitWithCallBack(string gameObject,string callBack)
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			klass.CallStatic ("ExitWithCallBack",curActivity,
		                  					  gameObject, callBack);
		}));
	}
}
