// Stand-in for what an Android user sees and answers (toasts, mail, dialogs): records every bridge call and holds the user's answers.
using System.Collections.Generic;
using UnityEngine;

namespace JavaStandIns
{
    public static class JavaLog
    {
        public static readonly List<string> calls = new List<string>();  // "java.Class.method(args)", every call through the bridge
        public static readonly List<string> toasts = new List<string>();
        public static readonly List<string> mails = new List<string>();  // addresses a mail screen was opened for
        public static readonly HashSet<string> logins = new HashSet<string>(); // SDKs the user has logged in to
        public static bool userConfirmsExit = true; // the answer to every exit dialog

        static JavaLog() { Host.onReset += () => { calls.Clear(); toasts.Clear(); mails.Clear(); logins.Clear(); userConfirmsExit = true; }; }

        // an exit dialog with a callback: "0" = quit (ValidDatas.OnExitResult), "1" = stay
        public static void ExitDialog(string gameObject, string callBack)
        {
            UnityPlayer.UnitySendMessage(gameObject, callBack, userConfirmsExit ? "0" : "1");
        }

        // an exit dialog of an SDK that ends the app itself on "yes"
        public static void ExitDialog()
        {
            if (userConfirmsExit) Application.Quit();
        }
    }
}
