/*
 * On click, presses made during its fade are ignored. Otherwise it starts the fade and asks
 * AndroidAlerts to open mail composition for emailAddress.
 */
using UnityEngine;

public class mailSendListener : MonoBehaviour
{
    public string emailAddress = "support@mail.example";

    void OnClick()
    {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();

        if (uifManager) { if (uifManager.isFading) return; uifManager.btnClicked(); }

        //打开发件界面，并附上邮箱地址给推送界面。
        AndroidAlerts.Instance.SendMail(emailAddress);
    }
}
