// Stand-in for the Java class com.example.net.sdk.tool.alert.MainActivity: toasts, the mail screen and the exit dialog.
namespace JavaStandIns
{
    public class AlertActivity
    {
        public static void AlertToast(UnityPlayerActivity activity, string text) { JavaLog.toasts.Add(text); }
        public static void SendMail(UnityPlayerActivity activity, string address) { JavaLog.mails.Add(address); }
        public static void ExitWithCallBack(UnityPlayerActivity activity, string gameObject, string callBack) { JavaLog.ExitDialog(gameObject, callBack); }
        public static void beliveAllSSL() { }
    }
}
