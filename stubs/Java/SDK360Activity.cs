// Stand-in for the Java class com.sdk.test.offline.SDK360Activity (360 pay SDK): calls back with the 360 product id only when paid.
namespace JavaStandIns
{
    public class SDK360Activity
    {
        public static void doSDKPay(UnityPlayerActivity activity, bool landscape, string callBack, string number, string gameObject)
        {
            PayStandIn.Settle(null, gameObject, callBack, number);
        }
    }
}
