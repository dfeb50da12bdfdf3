// Stand-in for the Java class net.SOLTARIX.iuc.UnityEntry (UC pay SDK): pay, exit dialog, "more games" wall.
namespace JavaStandIns
{
    public class IUCEntry
    {
        public static void Pay(UnityPlayerActivity activity, string productId, string productName, string gameObject, string callBack)
        {
            PayStandIn.Settle(null, gameObject, callBack, productId);
        }

        public static void ExitGame(UnityPlayerActivity activity) { JavaLog.ExitDialog(); }
        public static void MoreGame(UnityPlayerActivity activity) { }
    }
}
