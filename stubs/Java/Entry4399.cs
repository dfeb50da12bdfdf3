// Stand-in for the Java class net.SOLTARIX.iuc.Unity4399Entry (4399 pay SDK): calls back with the product id only when paid.
namespace JavaStandIns
{
    public class Entry4399
    {
        public static void Pay(UnityPlayerActivity activity, string price, string productName, string gameObject, string callBack, string productId)
        {
            PayStandIn.Settle(null, gameObject, callBack, productId);
        }
    }
}
