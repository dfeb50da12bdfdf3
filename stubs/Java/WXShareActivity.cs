// Stand-in for the Java class net.SOLTARIX.mm.WXShareActivity (WeChat share): the user shares; the game hears back a message.
using UnityEngine;

namespace JavaStandIns
{
    public class WXShareActivity
    {
        static string appId;

        static WXShareActivity() { Host.onReset += () => appId = null; }

        public static void setWXAppidAndSecret(string id, string secret, UnityPlayerActivity activity) { appId = id; }

        public static void Share(string title, string url, string imagePath, UnityPlayerActivity activity, string gameObject, string callBack)
        {
            UnityPlayer.UnitySendMessage(gameObject, callBack, string.IsNullOrEmpty(appId) ? "分享失败" : "分享成功");
        }
    }
}
