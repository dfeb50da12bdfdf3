/*
 * Sets the background sprite from the static backgroundName, which must be assigned before Start
 * runs. On click it plays its fade, waits for pfIn's fade-out to end and returns the character
 * selection chart to "Start".
 */
using UnityEngine;
using System.Collections;

public class GiftCancelListener : MonoBehaviour
{
    public PanelFadeIn pfIn;

    public UISprite backGroundSprite;

    public static string backgroundName;

    // Use this for initialization
    void Start()
    {
        backGroundSprite.spriteName = backgroundName;
    }

    IEnumerator OnClick()
    {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();
        
        if (uifManager)
        {
            uifManager.btnClicked();

            while (uifManager.isFading) yield return null;
        }

        //保护淡出。
        while (pfIn && pfIn.isFadingOut) yield return null;

        //这里的外围调用十分冗杂。
        NewCharacterSelectionListener.instance.ChartInOut("Start");
    }
}
