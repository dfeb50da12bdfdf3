using UnityEngine;

/// <summary>
/// China Mobile MM pay. The Java side answers through UnitySendMessage(gameObject, callBack,
/// payCode) when the payment goes through.
/// </summary>
public class MMPayAndroid
{
	private static MMPayAndroid instance;
	private AndroidJavaClass klass = new AndroidJavaClass("net.SOLTARIX.mm.UnityEntry");

	/// <summary>
	/// The app's MM pay-code prefix; a pay code is this plus the product number's last two digits.
	/// </summary>
	public string codePreDress = "MM_PAYCODE_PREFIX";

	public static MMPayAndroid Instance {
		get {
			if (instance == null) {
				instance = new MMPayAndroid();
			}
			return instance;
		}
	}

	public void Pay(string payCode, string gameObject, string callBack)
	{
		AndroidJavaObject curActivity = AndroidSDKHelper.Instance.curActivity;
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
		{
			klass.CallStatic("Pay", curActivity, payCode, gameObject, callBack);
		}));
	}
}
