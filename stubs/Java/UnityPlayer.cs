// Stand-in for the Java class com.unity3d.player.UnityPlayer: the current activity and UnitySendMessage back into the game.
using UnityEngine;

namespace JavaStandIns
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        static UnityPlayer() { Host.onReset += () => currentActivity = new UnityPlayerActivity(); }

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) Debug.LogError("UnitySendMessage: object " + objectName + " not found");
            else go.SendMessage(methodName, message);
        }
    }
}
