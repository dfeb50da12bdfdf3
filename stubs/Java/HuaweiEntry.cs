// Stand-in for the Java class net.SOLTARIX.huawei.UnityEntry (Huawei pay SDK): login, order ids, pay, exit dialog.
namespace JavaStandIns
{
    public class HuaweiEntry
    {
        public static void doLogin(UnityPlayerActivity activity) { JavaLog.logins.Add("huawei"); }
        public static string OrderId() { return PayStandIn.NewOrderId(); }

        public static void Pay(UnityPlayerActivity activity, string price, string productName, string productDesc, string orderId, string productId, string gameObject, string callBack)
        {
            PayStandIn.Settle(orderId, gameObject, callBack, productId);
        }

        public static void ExitWithCallBack(UnityPlayerActivity activity, string gameObject, string callBack) { JavaLog.ExitDialog(gameObject, callBack); }
    }
}
