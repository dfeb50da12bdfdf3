/*
 * On click it fades unless already fading, forwards OnClick to the static linkingButton and then
 * hides itself.
 */
using UnityEngine;

public class lockButton_Listener : MonoBehaviour
{
    public static GameObject linkingButton;

    void OnClick()
    {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();

        if (uifManager) { if (uifManager.isFading) return; uifManager.btnClicked(); }

        // With no linkingButton set, this button stays visible.
        if (!linkingButton) return;
        
        linkingButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

        gameObject.SetActive(false);
    }
}
