/*
 * Pauses the game from the pause button. A click counts only while the player is alive, play is
 * running, the button is not fading and no pause is open. It then freezes play, opens the
 * ContinueGame menu and moves two side elements to their Target states. A coroutine moves them
 * back once the menu has come and gone, then clears needWait.
 */
using UnityEngine;
using System.Collections;

public class PauseButton_Listener : MonoBehaviour
{
    public multyTransformConfig mtConfigLeft;
    public multyTransformConfig mtConfigRight;
    public GameObject pauseButton;

    public static PauseButton_Listener instance;

    private bool needWait;

    void Awake()
    {
        instance = this;
    }
    
	// Use this for initialization
	void Start()
    {
        UIEventListener.Get(pauseButton).onClick = OnPausePress;
	}

    public void OnPausePress(GameObject btn)
    {
        if (CharacterLifeListener.instance.Life == 0)
        {
            return;
        }
        if (!ValidDatas.instance.IsGamePlaying)
        {
            return;
        }

        UIFadeManager uifManager = pauseButton.GetComponent<UIFadeManager>();
        if (uifManager && uifManager.isFading)
        {
            return;
        }
        if (uifManager)
        {
            uifManager.btnClicked();
        }
        // btnClicked runs before this guard, so a repeated click still plays the button feedback
        // but opens no second menu.
        if (needWait)
        {
            return;
        }
        needWait = true;
        ValidDatas.instance.FreezeExit();
        CallMenuIn("ContinueGame");
    }

    public void CallMenuIn(string linkMenu, float targetAlpha = 1.0f)
    {
        startGameMenuManager.instance.linkMenu = linkMenu;
        startGameMenuManager.instance.transitionInAll(targetAlpha);

        mtConfigLeft.lerpToStatePointInTime("Target", 0.25f);
        mtConfigRight.lerpToStatePointInTime("Target", 0.25f);
        StartCoroutine(waitUntilContinueGame());
    }

    IEnumerator waitUntilContinueGame()
    {
        //wait until menu instatiate
        while (!startGameMenuManager.instance.hasMenu)
        {
            yield return null;
        }

        //waiting for continue game
        while (startGameMenuManager.instance.hasMenu)
        {
            yield return null;
        }

        mtConfigLeft.lerpToStatePointInTime("Start", 0.25f);
        mtConfigRight.lerpToStatePointInTime("Start", 0.25f);

        while (mtConfigLeft.needWait)
        {
            yield return null;
        }

        while (mtConfigRight.needWait)
        {
            yield return null;
        }

        needWait = false;
    }
}
