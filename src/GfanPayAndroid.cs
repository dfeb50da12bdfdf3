/*
 * Calls methods on the current Unity activity for login, payment, order lookup and user id. The
 * activity is read afresh from UnityPlayer on each use, and every call runs on the calling thread.
 */
using UnityEngine;
using System;

public class GfanPayAndroid
{
	private static GfanPayAndroid _instance;
	private AndroidJavaClass klass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

	private AndroidJavaObject curActivity
	{
		get
		{
			return klass.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	public static GfanPayAndroid Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GfanPayAndroid();
			}
			return _instance;
		}
	}
	public void doLogin()
	{
		curActivity.Call("startGfanLogin");
	}

	public void Pay(string productName, string productDesc, float price, string orderId, string gameObject,string callBack, string productId)
	{
		// The price becomes a whole count of tenths: 6.0 gives 60, and the cast truncates toward
		// zero, so 0.25 gives 2.
		int priceInt = (int)(price / 0.1f);
		curActivity.Call("startGfanPay", productName, productDesc, priceInt, orderId, gameObject, callBack, productId);
	}

	public bool CheckOrder(string orderId)
	{
		string strResult = curActivity.Call<string>("CheckOrder", orderId);
		strResult = strResult.Replace("<response>", string.Empty).Replace("</response>", string.Empty);
		strResult = strResult.Replace("<result>", string.Empty).Replace("</result>", string.Empty);
		strResult = strResult.Trim();
		int result = 0;
		// A reply such as <response><result>1</result></response> is stripped to 1 and returns
		// true; text that fails to parse leaves 0 and returns false.
		Int32.TryParse(strResult, out result);
		return result != 0;
	}

	public string orderId{
		get{
			return curActivity.Call<string>("OrderId");
		}
	}

	public long UserId{
		get{
			return curActivity.Get<long> ("UserId");
		}
	}
}
