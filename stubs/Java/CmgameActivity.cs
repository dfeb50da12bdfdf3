// Stand-in for the Java class net.talneno.dckp.CmgameActivity (carrier billing): answers "code|1" when paid, "code|0" when not.
namespace JavaStandIns
{
    public class CmgameActivity
    {
        public static void Pay(UnityPlayerActivity activity, string number, string gameObject, string callBack)
        {
            if (!PayStandIn.Settle(null, gameObject, callBack, number + "|1")) UnityPlayer.UnitySendMessage(gameObject, callBack, number + "|0");
        }

        public static void PayOnline(UnityPlayerActivity activity, string number, string zero, string transactionId, string gameObject, string callBack)
        {
            if (!PayStandIn.Settle(transactionId, gameObject, callBack, number + "|1")) UnityPlayer.UnitySendMessage(gameObject, callBack, number + "|0");
        }
    }
}
