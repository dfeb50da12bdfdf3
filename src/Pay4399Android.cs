/*
 * Sends payment requests to one Java class through the shared AndroidSDKHelper.
 */
using UnityEngine;

public class Pay4399Android
{
	private static Pay4399Android instance;
	private AndroidJavaClass klass = new AndroidJavaClass("net.SOLTARIX.iuc.Unity4399Entry");

	public static Pay4399Android Instance {
		get {
			if(instance == null)
			{
				instance = new Pay4399Android();
			}
			return instance;
		}
	}

	private AndroidJavaObject curActivity{
		get{
			// Unlike wrappers that set the helper's class only when it is null, this resets it to
			// its own class on every read. The helper therefore holds this class when Pay passes
			// curActivity to ExecuteRunnable.
			if(AndroidSDKHelper.Instance.klass != klass)
			{
				AndroidSDKHelper.Instance.klass = klass;
			}
			return AndroidSDKHelper.Instance.curActivity;
		}
	}

	public void Pay(string price,string productName, string gameObject,string callBack, string productId)
	{
		AndroidSDKHelper.Instance.ExecuteRunnable("Pay",
		                                          curActivity,
		                                          price,
		                                          productName,
		                                          gameObject,callBack, productId);
	}
}
