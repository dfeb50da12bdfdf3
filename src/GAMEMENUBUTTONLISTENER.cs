/*
 * A menu button whose click coroutine first waits until MenuClick.mClick points at this object,
 * then plays its own fade. BACK then waits for panel fades and resets game state. START plays the
 * linked transform transition and loads the start scene. gsEvent fires afterwards, and
 * itemRenderer subscribes to it to save the chosen character.
 */
using UnityEngine;
using System.Collections;

public delegate void GameStart();

public class GAMEMENUBUTTONLISTENER : MonoBehaviour
{
    public multyTransformConfig linkMtConfig;

    public PanelFadeIn pfIn;
    
    //标记按钮类型。
    public clickType cType;

    public bool continueWhenMclickNull = true;

    /// <summary>
    /// Holds the last instance to run Awake.
    /// </summary>
    public static GAMEMENUBUTTONLISTENER instance;

    public event GameStart gsEvent;

    void Awake()
    {
        instance = this;
    }

    public void Restart()
    {
        GameManager.instance.InitAllStaticMembers();
    }
    
    IEnumerator OnClick()
    {
        //非法锁定。
        if (MenuClick.mClick && MenuClick.mClick.gameObject != gameObject) yield break;

        while (!MenuClick.mClick || MenuClick.mClick.gameObject != gameObject) yield return null;

        UIFadeManager uifManager; //更早接受过度信息。

        switch (cType)
        {
            case clickType.BACK:
                uifManager = GetComponent<UIFadeManager>();

                if (uifManager) { uifManager.btnClicked();

                    while (uifManager.isFading) yield return null; 
                }

                //保护淡出。
                while (pfIn && pfIn.isFadingOut) yield return null;

                while (MenuClick.mClick && continueWhenMclickNull) yield return null;

                GameManager.instance.InitAllStaticMembers(); break;

            case clickType.START:
                uifManager = GetComponent<UIFadeManager>();

                if (uifManager) { uifManager.btnClicked();

                    while (uifManager.isFading) yield return null; 
                }

                if (linkMtConfig) {
                    
                    linkMtConfig.lerpToStatePointInTime("Target", 1.0f);
                    
                    while (!linkMtConfig.needWait) yield return null;
                    
                    while (linkMtConfig.needWait) yield return null;
                }

                ValidDatas.instance.loadStartScene();
                
                break;
        }

        // Raised for every cType, including values that match no case above.
        if (gsEvent != null) gsEvent();
    }
}
