// Stand-in for the Java class net.SOLTARIX.mm.UnityEntry, the China Mobile MM pay entry: calls back with the pay code only when paid.
namespace JavaStandIns
{
    public class MMEntry
    {
        public static void Pay(UnityPlayerActivity activity, string payCode, string gameObject, string callBack)
        {
            PayStandIn.Settle(null, gameObject, callBack, payCode);
        }
    }
}
