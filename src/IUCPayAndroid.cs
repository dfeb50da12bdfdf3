/*
 * Lazily created singleton that forwards pay, exit and more-games calls to a Java class through
 * AndroidSDKHelper. curActivity is read while the argument array is built, so the shared klass,
 * which WXAndroid also reassigns, is switched to this class before ExecuteRunnable runs. The
 * activity always goes first in the arguments.
 */
using UnityEngine;

public class IUCPayAndroid 
{
	private static IUCPayAndroid instance;
	private AndroidJavaClass klass = new AndroidJavaClass("net.SOLTARIX.iuc.UnityEntry");
	
	public static IUCPayAndroid Instance
    {
		get 
		{
			if (instance == null)
            {
				instance = new IUCPayAndroid();
			}
			return instance;
		}
	}
	
	AndroidJavaObject curActivity
	{
		get
		{
			// Points the shared helper at this Java class, whichever wrapper set it last.
			if(AndroidSDKHelper.Instance.klass != klass)
			{
				AndroidSDKHelper.Instance.klass = klass;
			}
			return AndroidSDKHelper.Instance.curActivity;
		}
	}

	public void Pay(string productId, string productName, string gameObject, string callBack)
	{
		AndroidSDKHelper.Instance.ExecuteRunnable("Pay", new object[]{curActivity, productId, productName, gameObject, callBack});
	}

	public void Exit()
	{
		AndroidSDKHelper.Instance.ExecuteRunnable("ExitGame", new object[]{curActivity});
	}

	public void MoreGame()
	{
		AndroidSDKHelper.Instance.ExecuteRunnable("MoreGame", new object[]{curActivity});
	}
}
