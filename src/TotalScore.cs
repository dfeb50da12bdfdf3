/*
 * Game-over screen. Start wires the three buttons, sets the game-over sprite, and records the last
 * score once. Again and Menu fade their button and reset static game state. Share opens the menu
 * that startGameMenuManager loads by linkMenu. ShowNumber writes an integer into a row of digit
 * sprites.
 */
using UnityEngine;
using System.Collections;

public class TotalScore : MonoBehaviour 
{
	public GameObject AgainBtn;
	public GameObject MenuBtn;
	public GameObject ShareBtn;

	public UISprite GameOverTexture;
	public static TotalScore t_instance;

	void Awake()
	{		
		t_instance = this;
	}

	void Start()
	{
		UIEventListener.Get(AgainBtn).onClick = PressAgainBtn;
		UIEventListener.Get(MenuBtn).onClick = PressMenuBtn;
		UIEventListener.Get(ShareBtn).onClick = PressShareBtn;
		
		GameOverTexture.spriteName = GameTime_Listener.instance.getGameOverName();
		
		DataManager.instance.recordLastScore();
	}
	
	void PressAgainBtn(GameObject btn)
	{
		// The button fades before the check below, so it fades even when sharing is blocked.
		btn.GetComponent<UIFadeManager>().btnClicked();
		StartButtonListener.autoStart = true;
		TrainManager.autoEndTrain = true;
		GameManager.instance.InitAllStaticMembers();
	}
	
	void PressMenuBtn(GameObject btn)
	{
		delayCallMenu.overrideWithLoading = true;
		btn.GetComponent<UIFadeManager>().btnClicked();
		GameManager.instance.InitAllStaticMembers();	
	}
	
	void PressShareBtn(GameObject btn)
	{
		btn.GetComponent<UIFadeManager>().btnClicked();
		
		if(PlayingCameraAdjust.getMyCameraAdjust().needWait) return;
		
		// Must be set before transitionInAll, because that call loads the menu named by linkMenu.
		startGameMenuManager.instance.linkMenu = "SHARE_NEW";
		startGameMenuManager.instance.transitionInAll ();
	}
	
	IEnumerator loadAsSoonAsCaputure()
	{
		while(! PlayingCameraAdjust.getMyCameraAdjust().captureTex)
			yield return null;
		
		PlayingCameraAdjust.getMyCameraAdjust().SaveCapture ("0"); // 分享时保存在这个位置
		startGameMenuManager.instance.linkMenu = "Share";
		startGameMenuManager.instance.transitionInAll ();
	}
	
	public void ShowNumber(int x,UISprite[] Digits)
    {

        string s = x.ToString();
        // Digits are right-aligned: for 42 with four sprites, the first two are hidden and the
        // last two show "4" and "2".
        for(int i = 0; i < Digits.Length; i++)
        {
            if (Digits.Length - i > s.Length)
            {
                Digits[i].gameObject.SetActive(false);
                continue;
            }
            else
            {
                Digits[i].gameObject.SetActive(true);
                // If the number has more digits than there are sprites, only the rightmost ones
                // are shown: 12345 in four sprites shows "2345".
                ChangePicture(Digits[i], s[s.Length + i - Digits.Length].ToString());
            }

        }
    }

    public void ChangePicture(UISprite Number, string PictureName)
    {
        Number.spriteName = PictureName;
    }

}
