/*
 * Wraps one Java class for login, payment, exit and reading user and order ids. Login, pay and
 * exit go through AndroidSDKHelper.ExecuteRunnable, while userId and orderId call the Java class
 * directly and synchronously.
 */
using UnityEngine;

public class PayAnzhiAndroid
{
	private static PayAnzhiAndroid _instance;
	private AndroidJavaClass klass = new AndroidJavaClass("net.SOLTARIX.anzhi.UnityEntry");

	public static PayAnzhiAndroid Instance {
		get {
			if(_instance == null)
			{
				_instance = new PayAnzhiAndroid();
			}
			return _instance;
		}
	}

	private AndroidJavaObject curActivity{
		get{
			// Registers this class with the shared helper only when none is set; a class already
			// set by another wrapper is kept.
			if(AndroidSDKHelper.Instance.klass == null)
			{
				AndroidSDKHelper.Instance.klass = klass;
			}
			return AndroidSDKHelper.Instance.curActivity;
		}
	}
	public string userId
	{
		get
		{
			return klass.CallStatic<string>("UID");
		}
	}
	public string orderId
	{
		get
		{
			return klass.CallStatic<string>("OrderId");
		}
	}

	
	public void doLogin()
	{
		AndroidSDKHelper.Instance.ExecuteRunnable ("doLogin", curActivity);
	}
	public void Pay(float price,string description, string orderId,string gameObject,string callBack, string productId)
	{
		// The price is passed as a float, where the other wrappers pass a string.
		AndroidSDKHelper.Instance.ExecuteRunnable("Pay",
		                         curActivity,price,description,
		                         orderId,
		                         gameObject,callBack, productId);
	}

	public void ExitWithCallBack(string gameObject, string callBack)
	{
		// The names of the GameObject and its callback method are passed through unchanged for the
		// Java side to use.
		AndroidSDKHelper.Instance.ExecuteRunnable ("ExitWithCallBack",
		                                           curActivity, gameObject, callBack);
	}
}
