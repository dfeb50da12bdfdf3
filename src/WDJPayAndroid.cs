/*
 * Wraps static methods of Java classes so C# can drive an Android SDK for login, payment and exit.
 * Each wrapper is a lazily created singleton holding one Java class. Calls are queued onto the
 * Android UI thread through the current activity's runOnUiThread. AndroidSDKHelper leaves its
 * class field unset, so callers must assign it before ExecuteRunnable.
 */
using UnityEngine;

public class AndroidSDKHelper
{
    static AndroidSDKHelper _instance;
    public static AndroidSDKHelper Instance
    {
        get
        {
            if (_instance == null) 
            {
                _instance = new AndroidSDKHelper();
            }
            return _instance;
        }
    }
  

    public AndroidJavaClass klass;

    /// <summary>
    /// Read anew on each access, so every call uses whichever activity is current then.
    /// </summary>
    public AndroidJavaObject curActivity
    {
        get
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
    
    public void ExecuteRunnable(string method, params object[] args)
    {
        curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // The lambda captures method and args and runs them later, on the UI thread.
            klass.CallStatic(method, args);
        }));
    }
}
/*
 * 豌豆荚付费点，走正常计费流程，需接入Unity
 */
public class WDJPayAndroid
{
    static WDJPayAndroid _instance;
    public static WDJPayAndroid Instance
    {
        get
        {
            if (_instance == null) 
            {
                _instance = new WDJPayAndroid();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Every call in this class goes to static methods of this one Java class.
    /// </summary>
    AndroidJavaClass klass = new AndroidJavaClass("net.DCKP.wdj.UnityEntry");

    public string UserId
    {
        get 
        { 
            return klass.CallStatic<string>("UserId"); 
        }
    }

    public string OrderId
    {
        get
        {
            return klass.CallStatic<string>("OrderId");
        }
    }

    /*
     * 调用豌豆荚接口执行登陆操作
     */ 
    public void DoLogin()
    {
    	// No activity is passed here, unlike Pay and ExitWithCallBack.
    	ExecuteRunnable("doLogin");
    }
    
    public void Pay(string description, float price, string orderId, string productId, string gameObject, string callBack)
    {
    	// Price becomes cents as text using the current culture, for example 1.5 gives "150".
    	string priceCents = (price * 100f).ToString();
    	ExecuteRunnable("Pay", curActivity, description, priceCents, orderId, productId, gameObject, callBack);
    }

    public void ExitWithCallBack(string gameObject, string callBack)
    {
       ExecuteRunnable("ExitWithCallBack", curActivity, gameObject, callBack);
    }

    private AndroidJavaObject curActivity
    {
        get
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    public void ExecuteRunnable(string method, params object[] args)
    {
        curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            klass.CallStatic(method, args);
        }));
    }
}
