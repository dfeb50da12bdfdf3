/*
 * Wires three buttons at start, but only the close button does anything. Every frame the target
 * panel's alpha drops by 0.1 while it is above zero, so from full opacity it fades out in about
 * ten frames.
 */
using UnityEngine;
using System;

public class ShareUI : MonoBehaviour {
	
	public UIPanel targetPanel;
	
	public UISprite callBackWidget;
	
	public string successSpriteName;
	
	public string failSpriteName;
	
	public GameObject CloseBtn;
	
	public GameObject WXBtn;
	
	public GameObject WEICOBtn;
	
	void Start () {
		UIEventListener.Get(CloseBtn).onClick = pressClose;
		
		UIEventListener.Get(WXBtn).onClick = pressWX;
		
		UIEventListener.Get(WEICOBtn).onClick = pressWEICO;
	}
	
	void Update () {
		if(targetPanel.alpha > 0)
		{
			targetPanel.alpha -= 0.1F;
		}
	}
	
	void pressClose(GameObject btn)
	{
		GC.Collect ();
		startGameMenuManager.instance.linkMenu = "Score";
   		startGameMenuManager.instance.transitionInAll(1.0f);		
	}
	
	void pressWX(GameObject btn)
	{
		
	}
	
	void pressWEICO(GameObject btn)
	{
		
	}
}
