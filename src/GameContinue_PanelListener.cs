/*
 * Runs the continue panel. On start it pauses the game and wires the continue button. A click is
 * ignored while the button is fading; otherwise it hides the UI and waits for this panel's range
 * and transform animations to finish. Only then does it resume the game timer and move all menus
 * out.
 */
using UnityEngine;
using System.Collections;

public class GameContinue_PanelListener : MonoBehaviour
{
    public GameObject continueButton;

    public static GameContinue_PanelListener instance;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        GameManager.instance.pauseOnly(true);
        UIEventListener.Get(continueButton).onClick = OnContinuePress;
    }

    public void OnContinuePress(GameObject btn)
    {
        UIFadeManager uifManager = continueButton.GetComponent<UIFadeManager>();
        if (uifManager && uifManager.isFading)
        {
            return;
        }

        if (uifManager)
        {
            uifManager.btnClicked();
        }
        SendMessage("HideUI", SendMessageOptions.DontRequireReceiver);
        StartCoroutine(delayDiscount());
    }

    IEnumerator delayDiscount()
    {
        while (SHMRangeMent.getMyRangeMent().isInUsing(transform))
        {
            yield return null;
        }

        multyTransformConfig mtConfig = GetComponent<multyTransformConfig>();
        while (mtConfig.needWait)
        {
            yield return null;
        }

        // The static instance clears only after both waits, so it stays set for the whole hide
        // animation.
        instance = null;
        GAMEHUNGLISTENER.instance.DiscountTime();
        startGameMenuManager.instance.transitionOutAll();
    }
}
