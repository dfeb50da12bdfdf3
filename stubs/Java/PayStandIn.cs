// Stand-in for the pay servers behind the Android pay SDKs: nothing is paid unless a test sets payNextOrder.
using System.Collections.Generic;
using UnityEngine;

namespace JavaStandIns
{
    public static class PayStandIn
    {
        public static bool payNextOrder; // set by a test: the next pay request is paid (then it clears)
        public static readonly HashSet<string> paidOrders = new HashSet<string>();
        static int lastOrder;

        static PayStandIn() { Host.onReset += () => { payNextOrder = false; paidOrders.Clear(); lastOrder = 0; }; }

        public static string NewOrderId() { return (++lastOrder).ToString("D8"); }

        // settles one pay request; on payment the SDK calls the game back with successArg in the next frame
        public static bool Settle(string orderId, string gameObject, string callBack, string successArg)
        {
            if (!payNextOrder) return false;
            payNextOrder = false;
            if (orderId != null) paidOrders.Add(orderId);
            Host.javaMessages.Add(() => UnityPlayer.UnitySendMessage(gameObject, callBack, successArg)); // the pay dialog answers in a later frame
            return true;
        }
    }
}
