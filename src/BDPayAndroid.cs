/*
 * Forwards pause, exit and pay requests to Java through the shared AndroidSDKHelper, which holds
 * the Java class to call. Each method reads curActivity, which may register this wrapper's Java
 * class with the helper, then hands a method name and its arguments to ExecuteRunnable.
 */
using UnityEngine;

public class BDPayAndroid : MonoBehaviour
{
	private static BDPayAndroid _instance;
	private AndroidJavaClass klass = new AndroidJavaClass("net.SOLTARIX.baidu.UnityEntry");
	public static BDPayAndroid Instance {
		get {
			if(_instance == null)
			{
				_instance = new BDPayAndroid();
			}
			return _instance;
		}
	}

	private AndroidJavaObject curActivity{
		get{
			// The helper's class is set only when it is still null; if another wrapper set it
			// first, that class is kept.
			if(AndroidSDKHelper.Instance.klass == null)
			{
				AndroidSDKHelper.Instance.klass = klass;
			}
			return AndroidSDKHelper.Instance.curActivity;
		}
	}

	public void doPauseGame()
	{
		AndroidSDKHelper.Instance.ExecuteRunnable("GamePause", curActivity);
	}
	
	public void doExitGame()
	{
		AndroidSDKHelper.Instance.ExecuteRunnable("ExitGame", curActivity);
	}
	public void doPay(string productId, string mmProductId, string price, 
		string title,string gameObject,string callBack)
	{
		// curActivity is evaluated as an argument before ExecuteRunnable runs, so any class
		// registration happens before the call.
		AndroidSDKHelper.Instance.ExecuteRunnable("PayBaidu",
		                                          curActivity,
		                                          productId,
		                                          mmProductId,
		                                          price,
		                                          title,
		                                          gameObject,callBack)
		;
	}

}
