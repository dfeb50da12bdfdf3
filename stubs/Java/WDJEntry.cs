// Stand-in for the Java class net.DCKP.wdj.UnityEntry (Wandoujia pay SDK): login, user and order ids, pay, exit dialog.
namespace JavaStandIns
{
    public class WDJEntry
    {
        public static void doLogin() { JavaLog.logins.Add("wdj"); }
        public static string UserId() { return JavaLog.logins.Contains("wdj") ? "wdj-user" : null; }
        public static string OrderId() { return PayStandIn.NewOrderId(); }

        public static void Pay(UnityPlayerActivity activity, string description, string priceCents, string orderId, string productId, string gameObject, string callBack)
        {
            PayStandIn.Settle(orderId, gameObject, callBack, productId);
        }

        public static void ExitWithCallBack(UnityPlayerActivity activity, string gameObject, string callBack) { JavaLog.ExitDialog(gameObject, callBack); }
    }
}
