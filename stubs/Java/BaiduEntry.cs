// Stand-in for the Java class net.SOLTARIX.baidu.UnityEntry (Baidu pay SDK): calls back with the product id only when paid.
namespace JavaStandIns
{
    public class BaiduEntry
    {
        public static void PayBaidu(UnityPlayerActivity activity, string productId, string mmProductId, string price, string title, string gameObject, string callBack)
        {
            PayStandIn.Settle(null, gameObject, callBack, productId);
        }

        public static void GamePause(UnityPlayerActivity activity) { }
        public static void ExitGame(UnityPlayerActivity activity) { JavaLog.ExitDialog(); }
    }
}
