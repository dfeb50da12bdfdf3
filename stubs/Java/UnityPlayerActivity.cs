// Stand-in for the game's Android activity (UnityPlayer.currentActivity): runOnUiThread and the Gfan and OPPO SDK calls made on it.
using UnityEngine;

namespace JavaStandIns
{
    /// <summary>
    /// Runs each runOnUiThread body at once on the calling thread, whereas Android's Activity posts
    /// it to the UI thread when called from another thread.
    /// </summary>
    public class UnityPlayerActivity
    {
        [JavaName("UserId")] public long gfanUserId = -1; // Gfan: -1 until the user logs in
        string oppoUserId;

        public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }

        public string OrderId() { return PayStandIn.NewOrderId(); }

        public void startGfanLogin() { gfanUserId = 10001; }

        public void startGfanPay(string productName, string productDesc, int price, string orderId, string gameObject, string callBack, string productId)
        {
            PayStandIn.Settle(orderId, gameObject, callBack, productId);
        }

        public string CheckOrder(string orderId)
        {
            return "<response><result>" + (PayStandIn.paidOrders.Contains(orderId) ? 1 : 0) + "</result></response>";
        }

        public void SDK_doLogin() { oppoUserId = "oppo-user"; }

        public string UserId() { return oppoUserId; }

        public void SDK_doNormalPayment(string productId, string price, string orderId, string description, string productName, string extra, string gameObject, string callBack)
        {
            PayStandIn.Settle(orderId, gameObject, callBack, productId);
        }

        public void SDK_exit(string gameObject, string callBack) { JavaLog.ExitDialog(gameObject, callBack); }
    }
}
