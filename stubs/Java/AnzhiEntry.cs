// Stand-in for the Java class net.SOLTARIX.anzhi.UnityEntry (Anzhi pay SDK): login, user and order ids, pay, exit dialog.
namespace JavaStandIns
{
    public class AnzhiEntry
    {
        public static void doLogin(UnityPlayerActivity activity) { JavaLog.logins.Add("anzhi"); }
        public static string UID() { return JavaLog.logins.Contains("anzhi") ? "anzhi-user" : null; }
        public static string OrderId() { return PayStandIn.NewOrderId(); }

        public static void Pay(UnityPlayerActivity activity, float price, string description, string orderId, string gameObject, string callBack, string productId)
        {
            PayStandIn.Settle(orderId, gameObject, callBack, productId);
        }

        public static void ExitWithCallBack(UnityPlayerActivity activity, string gameObject, string callBack) { JavaLog.ExitDialog(gameObject, callBack); }
    }
}
