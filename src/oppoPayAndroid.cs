/*
 * Lazily created singleton that calls SDK methods directly on the current Unity activity for
 * login, user and order ids, payment and exit. The activity is fetched from UnityPlayer on every
 * access, and gameObject and callBack names are passed straight to the Java side.
 */
using UnityEngine;

public class oppoPayAndroid 
{   
	private static oppoPayAndroid _instance; 
	public AndroidJavaClass klass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//oppoSDK的接口通过unity3d.player.UnityPlayer提供，传 context和回调方法


	public AndroidJavaObject curActivity{ 
		get{ 
			return klass.GetStatic<AndroidJavaObject>("currentActivity"); 
		} 
	}

	public static oppoPayAndroid Instance{
		get 
		{
			if (_instance == null) 
			{
				_instance = new oppoPayAndroid ();
			}
			return _instance;
		}
	}

	public void Login()
	{
		this.curActivity.Call("SDK_doLogin");
	}

	public string UserId
	{
		get{
			// UserId and OrderId make a new Java call on every read.
			return this.curActivity.Call<string>("UserId");
		}
	}

	public string OrderId
	{
		get{
			return this.curActivity.Call<string>("OrderId");
		}
	}
	
	//支付
	public void Pay(string orderId, float price, string productName, string description, string productId, string gameObject, string callBack)
	{
		// The price is sent in hundredths as a string, with the fraction truncated toward zero:
		// 6.5 becomes "650".
		int p=(int)(price*100);
		// An empty string fills the slot between productName and gameObject.
		curActivity.Call("SDK_doNormalPayment",productId,p.ToString(),orderId,description,productName,string.Empty,gameObject,callBack);
	}

	public void Exit(string gameObject, string callBack)
	{
		this.curActivity.Call ("SDK_exit", gameObject, callBack);
	}
}
