using UnityEngine;
using System;

public class UnipayAndroid  {
    static UnipayAndroid _instance;
    public static UnipayAndroid Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnipayAndroid();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Created when the singleton is first built through Instance.
    /// </summary>
    AndroidJavaClass klass = new AndroidJavaClass("net.talneno.dckp.CmgameActivity");


    public void DoBilling(string gameObjectName, string Number, string callBack)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // Posted to the UI thread, so DoBilling returns before Pay runs on the Java side.
        curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            klass.CallStatic("Pay", curActivity, Number,gameObjectName, callBack);
           
        }));
    }

    public void DoBillingOnline(string gameObjectName, string Number, string callBack)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // This text follows the current culture, so its length varies. Random digits pad it to
        // 24 characters: a 19-character timestamp gets 5 digits. If it is already 24 or
        // longer, nothing is added. Built here, as Random works on the main thread only.
        string transactionId = DateTime.Now.ToString();
        int seed = 24 - transactionId.Length;
        for (int i = 0; i < seed; i++)
        {
            transactionId += UnityEngine.Random.Range(0, 9).ToString();
        }

        curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            klass.CallStatic("PayOnline", curActivity, Number, "0", transactionId, gameObjectName, callBack);
        }));
    }
    
    public int SimType()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

       return klass.CallStatic<int>("SimType", curActivity);
       
    }
}
