/*
 * Lazily created singleton that forwards app id setup and share calls to a Java class through
 * AndroidSDKHelper. Before each call it switches the helper's shared klass to its own class, as
 * IUCPayAndroid does. Here the activity comes after the leading string arguments.
 */
using UnityEngine;

public class WXAndroid
{
	private static WXAndroid instance;
	private AndroidJavaClass klass = new AndroidJavaClass("net.SOLTARIX.mm.WXShareActivity");

	public static WXAndroid Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = new WXAndroid();
			}
			return instance;
		}
	}

  	AndroidJavaObject curActivity
	{
		get
		{
			if (AndroidSDKHelper.Instance.klass != klass) 
			{
				AndroidSDKHelper.Instance.klass = klass;
			}
			return AndroidSDKHelper.Instance.curActivity;
		}
	}

	public void setWXAppidAndSecret(string appId, string appSecret)
	{
		AndroidSDKHelper.Instance.ExecuteRunnable("setWXAppidAndSecret", new object[]{appId, appSecret, curActivity});
	}

	public void Share(string title, string url, string imagePath, string gameObject, string callBack)
	{
		AndroidSDKHelper.Instance.ExecuteRunnable ("Share", new object[] { title ,url, imagePath, curActivity, gameObject, callBack });
	}
}
