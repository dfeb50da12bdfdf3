/*
 * The revive prompt shown on death. Start pauses the game, records a death, freezes exit, shows a
 * diamond price of 2^(ResurrectionNumber-1) and slides in. Use revives through
 * DataManager.diamondRelive, and on success it raises ResurrectionNumber, so the next price
 * doubles. Close resets the count to 1 and links to the Score menu. Both buttons then slide this
 * panel and taskMTConfig out and release the root panel. UITag in PlayerPrefs is 1 while the
 * prompt is up and 0 once it is dismissed.
 */
using UnityEngine;
using System.Collections;

public class MonitorBtn : MonoBehaviour {
	
	public static MonitorBtn instance;
	int ResurrectionNumber;
	
	int UITag = 1;

	multyTransformConfig mtConfig;
	public multyTransformConfig taskMTConfig;

	public GameObject Close;
	public GameObject Use;
	public UILabel paramLabel;
	
	void Awake(){
		instance = this ;
	}
	
	void Start () 
	{
		PlayerPrefs.SetInt("UITag", UITag);
		GameManager.instance.pauseOnly(true);
		UIEventListener.Get(Use).onClick =  UseBtn;
		UIEventListener.Get(Close).onClick =  CloseBtn;
		ResurrectionNumber = PlayerPrefs.GetInt("ResurrectionNumber", 1);
		// With a stored count of 3, the displayed price is 2^2 = 4; a first revive shows 1.
		int consumeDiamond = (int)Mathf.Pow(2, ResurrectionNumber - 1);
		paramLabel.text = consumeDiamond.ToString();
		ValidDatas.instance.FreezeExit();
		DataManager.instance.AddDeathTime();
		mtConfig = GetComponent<multyTransformConfig>();
		mtConfig.viewAsTargetStateMent();
		mtConfig.lerpToStatePointInTime("Start",0.25f);
	}
	void UseBtn(GameObject Btn){
		if(mtConfig.needWait){return ;}
		// Revive is ignored while a level-up menu instance exists.
		if(LevelUpMenuListener.instance) { return ;}
		ResurrectionNumber = PlayerPrefs.GetInt("ResurrectionNumber", 1);
		// Counters and UITag change only when diamondRelive reports success.
		if(DataManager.instance.diamondRelive()) {
			UITag = 0;
			PlayerPrefs.SetInt("UITag", UITag);
			DataManager.instance.AddReliveTime();
			ResurrectionNumber++;
			PlayerPrefs.SetInt("ResurrectionNumber", ResurrectionNumber);
			StartCoroutine(lateReleasePanel());		
		}
	}
	
	void CloseBtn(GameObject Close){
		UIFadeManager uifManager = Close.GetComponent<UIFadeManager>();
		if(uifManager && uifManager.isFading){return ;}
        if(uifManager) uifManager.btnClicked();
		// The button fade is triggered before this check, so a click during the slide-in fades the
		// button but otherwise does nothing.
		if(mtConfig.needWait){return ;}
		
		UITag = 0;
		PlayerPrefs.SetInt("UITag", UITag);
		ResurrectionNumber = 1;
		PlayerPrefs.SetInt("ResurrectionNumber", ResurrectionNumber);
		startGameMenuManager.instance.linkMenu = "Score";
		startGameMenuManager.instance.transitionInAll(1f);
		StartCoroutine(lateReleasePanel());
	}
	IEnumerator lateReleasePanel(){
		mtConfig.lerpToStatePointInTime("Target",0.25f);
		taskMTConfig.lerpToStatePointInTime("Target",0.25f);
		// The root panel is released only after both configs have stopped moving.
		while(mtConfig.needWait){yield return null;}
		while(taskMTConfig.needWait){yield return null;}
		NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
	}
}
