/*
 * On click, presses made during its fade are ignored. Otherwise it starts the fade and calls
 * IUCPayAndroid.Instance.MoreGame.
 */
using UnityEngine;

public class MoreGameListener : MonoBehaviour
{
    void OnClick()
    {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();

        if (uifManager) { if (uifManager.isFading) return; uifManager.btnClicked(); }

        //调用广告墙。
        IUCPayAndroid.Instance.MoreGame();
    }
}
