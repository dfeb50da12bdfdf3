/*
 * This drives the character selection screen: character locks, the three gift buttons, previous
 * and next selection, and transitions to other menus. Every menu change goes through ChartInOut,
 * which lerps all child multyTransformConfig parts to a state point. waitForEndMt then waits for
 * them and either loads targetMenu directly or, when useAlphaBack is set, routes it through
 * startGameMenuManager. needWait blocks overlapping transitions, and Update watches PlayerPrefs
 * for unlocked characters and claimed gifts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Pairs a locked character id with the button that updateLockState hands to lockButton_Listener.
/// </summary>
[System.Serializable]
public class lockInfo{
	public int id;
	public GameObject linkButton;
}
public class NewCharacterSelectionListener : MonoBehaviour {
	public Camera uiCamera;
	
	/// <summary>
	/// Builds a GUI-space rectangle from two corner transforms, taking the size from their screen
	/// points and flipping the midpoint's y to count from the top. For example, corners at
	/// (100,500) and (300,200) give width 200, height 300 and centre (200, Screen.height-350).
	/// </summary>
	public Rect touchRect(){
		Vector3 leftTop3 = uiCamera.WorldToScreenPoint(touchArea_LeftTop.position);
		Vector3 rightBottom3 = uiCamera.WorldToScreenPoint(touchArea_RightButtom.position);
		
		Vector3 center3 = (leftTop3+rightBottom3)/2f;
		Vector2 center = new Vector2(center3.x,Screen.height - center3.y);
		float width = Mathf.Abs(leftTop3.x - rightBottom3.x);
		float height = Mathf.Abs(leftTop3.y - rightBottom3.y);
		return new Rect {width = width, height = height ,center = center};
	}
	public Transform touchArea_LeftTop;
	public Transform touchArea_RightButtom;
	
	/// <summary>
	/// Characters that are still locked; Update removes an entry once its unlock key appears.
	/// </summary>
	public List<lockInfo> lkInfos = new List<lockInfo>();

	public GameObject btnLock;
	public UIPanel[] lockPanels;
	
	public GameObject btnGift001;
	public GameObject btnGift002;
	public GameObject btnGift003;
	
	public Transform TipPoint;
	
	/// <summary>
	/// Slot positions for the gift buttons, in the order 001, 003, 002 to match btnGiftList.
	/// </summary>
	Vector3[] localPositions;
	
	public GameObject btnPre;
	public GameObject btnNext;
	
	bool needWait = false;
	bool useAlphaBack = false;
	string targetMenu = "Charts";
	
	public static NewCharacterSelectionListener instance;
	bool isCurrentCharacterLocking = false;
	
	CharacterSelectionSceneryListener cssListener;
	
	/// <summary>
	/// If a lock tip already exists, its time is extended instead of loading another.
	/// </summary>
	public void ShowUnLockTip(){
		if(lockTipDepthListener.instance){
			lockTipDepthListener.instance.addDelayTime();
			return;
		}
		MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("LockTip");
	}
	
	public void UnlockFadeOut(){
		if(lockTipDepthListener.instance){
			lockTipDepthListener.instance.fadeOut();
		}
	}
	
	/// <summary>
	/// True while a transition started by ChartInOut is running.
	/// </summary>
	public bool chartRanging{
		get{
			return needWait;
		}
	}
	
	// Use this for initialization
	void Awake(){
		instance = this;
	}
	
	void Start () {
		cssListener = CharacterSelectionSceneryListener.instance;
		UIEventListener.Get(btnGift001).onClick = gift001Click;
		UIEventListener.Get(btnGift002).onClick = gift002Click;
		UIEventListener.Get(btnGift003).onClick = gift003Click;
		UIEventListener.Get(btnPre).onClick = prePlayerSelect;
		UIEventListener.Get(btnNext).onClick = nextPlayerSelect;
		
		// mtConfigs has to be filled here, because ChartInOut loops over it.
		mtConfigs = GetComponentsInChildren<multyTransformConfig>();
		
		localPositions = new Vector3[3];
		localPositions[0] = btnGift001.transform.localPosition;
		localPositions[1] = btnGift003.transform.localPosition;
		localPositions[2] = btnGift002.transform.localPosition;
		
		btnGiftList.Add(btnGift001);
		btnGiftList.Add(btnGift003);
		btnGiftList.Add(btnGift002);
		
		// Gathers every collider under the lock panels into colliderList.
		for(int i=0; i<lockPanels.Length; i++){
			UnityEngine.Collider[] uiCs = lockPanels[i].GetComponentsInChildren<UnityEngine.Collider>();
			colliderList.AddRange(uiCs);
		}
	}
	
	List< UnityEngine.Collider> colliderList = new List<UnityEngine.Collider>();
	public string linkMenu = string.Empty;
	
	public bool IsCurrentLocking{
		get{
			return isCurrentCharacterLocking;
		}
	}
	
	/// <summary>
	/// Clears MenuClick.mClick first. If index is in lkInfos, it shows and enables the lock button
	/// and passes that entry's link button on. Otherwise it hides the lock, and the scenery
	/// listener opens the level-up menu and saves the index.
	/// </summary>
	public void updateLockState(int index){
		MenuClick.mClick = null;
		for(int i=0;i< lkInfos.Count; i++){
			
			if(lkInfos[i].id == index){
				btnLock.SetActive(true);
				btnLock.collider.enabled = true;
				isCurrentCharacterLocking = true;
				lockButton_Listener.linkingButton = lkInfos[i].linkButton;
				return;
			}
		}
		btnLock.SetActive(false);
		isCurrentCharacterLocking = false;
		cssListener.GotoLevelUpMenu();
		cssListener.SaveCharacterIndex();
	}
	
	#region 刷新
	/// <summary>
	/// Reads and writes the lock button's active state directly, separately from
	/// isCurrentCharacterLocking.
	/// </summary>
	public bool isLocking{
		get{
			return btnLock.activeSelf;
		}
		set{
			btnLock.SetActive(value);
		}
	}
	// Update is called once per frame
	void Update () {
		// At most one unlocked entry is removed per frame, and the break stops the loop once
		// RemoveAt has shifted the list.
		for(int i=0;i< lkInfos.Count; i++){
			string newCharacterName = lkInfos[i].id.ToString()+"Solve";
			if(PlayerPrefs.HasKey(newCharacterName)){
				int id = lkInfos[i].id;
				lkInfos.RemoveAt(i);
				
				cssListener.refetchUnLockStatement(id);
				break;
			}
		}
		
		// When every gift has been claimed the list is empty, and the gift handling is skipped.
		if(btnGiftList.Count == 0){
		 	return;
		}
		bool allSelected = false;
		// A claimed gift's button is hidden and dropped from the list, so the remaining buttons
		// take the earlier slots.
		if(PlayerPrefs.HasKey("GIFT01") && btnGift001.activeSelf){
			btnGiftList.Remove(btnGift001);
			btnGift001.SetActive(false);
		}
		if(PlayerPrefs.HasKey("GIFT03") && btnGift003.activeSelf){
			btnGiftList.Remove(btnGift003);
			btnGift003.SetActive(false);
		}
		if(PlayerPrefs.HasKey("GIFT02") && btnGift002.activeSelf){
			btnGiftList.Remove(btnGift002);
			btnGift002.SetActive(false);
		}
		
		for(int i=0; i<btnGiftList.Count; i++){
			// Each frame moves a button 15% of the way to the slot matching its list position;
			// after 001 is removed, button 003 eases into slot 0.
			btnGiftList[i].transform.localPosition = Vector3.Lerp(btnGiftList[i].transform.localPosition, localPositions[i],0.15f);
		}
	}
	#endregion

	
	public void gift001Click(GameObject btn){
		btnLock.SetActive(false);
		btnGift001.GetComponent<UIFadeManager>().btnClicked();
		showGift("GIFT01","009");
	}
	
	public void gift002Click(GameObject btn){
		btnLock.SetActive(false);
		btnGift002.GetComponent<UIFadeManager>().btnClicked();
		showGift("GIFT02","008");
	}
	
	public void gift003Click(GameObject btn){
		btnLock.SetActive(false);
		btnGift003.GetComponent<UIFadeManager>().btnClicked();
		showGift("GIFT03","007");
	}
	
	/// <summary>
	/// Stores the gift background name and product id in static fields, then transitions to GIFT
	/// through startGameMenuManager.
	/// </summary>
	public void showGift(string giftName,string productId = ""){
		GiftCancelListener.backgroundName = giftName;
		GIFTRECEPT.productId = productId;
		useAlphaBack = true;
		targetMenu = "GIFT";
		ChartInOut("Target");
	}
	
	public void levelUpClick(GameObject btn){
		useAlphaBack = true;
		btn.GetComponent<UIFadeManager>().btnClicked();
		targetMenu = "LEVELUP";
		ChartInOut("Target");
	}
	
	/// <summary>
	/// Sets the target menu and route before running the normal Target transition.
	/// </summary>
	public void ChartInOut(bool alphaBack,string link){
		targetMenu = link;
		useAlphaBack = alphaBack;
		ChartInOut("Target");
	}
	
	public void shopButtonClick(GameObject btn){
		useAlphaBack = true;
		btn.GetComponent<UIFadeManager>().btnClicked();
		targetMenu = "IAP";
		ChartInOut("Target");
	}
	
	public void propButtonClick(GameObject btn){
		useAlphaBack = true;
		if(btn && btn.GetComponent<UIFadeManager>()){
			btn.GetComponent<UIFadeManager>().btnClicked();	
		}
		targetMenu = "Prop";
		ChartInOut("Target");
	}
	
	public void prePlayerSelect(GameObject btn){
		cssListener.minusUpdateIndex();
	}
	
	public void nextPlayerSelect(GameObject btn){
		cssListener.addUpdateIndex();
	}
	
	public void ChartClick(GameObject btn){
		useAlphaBack = false;
		targetMenu = "Charts";
		ChartInOut("Target");
	}
	
	multyTransformConfig[] mtConfigs;
	GameObject chartList;
	List<GameObject> btnGiftList = new List<GameObject>();
	
	GameObject channelButton;

	/// <summary>
	/// Calls are ignored while a transition runs. Returning to Start with a pending linkMenu skips
	/// the animation, hands that menu straight to startGameMenuManager and clears linkMenu.
	/// </summary>
	public void ChartInOut(string statement){
		if(needWait)
			return;

		if(statement == "Start" && linkMenu != string.Empty){
			startGameMenuManager.instance.linkMenu = linkMenu;
			startGameMenuManager.instance.transitionInAll(1f);
			linkMenu = string.Empty;
			return;
		}
		needWait = true;
		
		for(int i = 0; i < mtConfigs.Length; i++){
			mtConfigs[i].lerpToStatePointInTime(statement,0.25f);
		}
		
		StartCoroutine(waitForEndMt(statement));
		
	}
	
	
	IEnumerator waitForEndMt(string statement){
		// On the way back to Start, a directly loaded menu is destroyed, or else the menu manager
		// transitions out; the scenery character is refreshed before the wait in both cases.
		if(statement == "Start"){
			if(!useAlphaBack)
			{
				Destroy(chartList);
			}
			else{
				startGameMenuManager.instance.transitionOutAll();
				useAlphaBack = false;
			}
			CharacterSelectionSceneryListener.instance.UpdateCharacter();
		}
		// Waits on each part in turn while it reports needWait, with one extra frame after each.
		for(int i = 0; i < mtConfigs.Length; i++){
			while(mtConfigs[i].needWait){
				yield return null;
			}
			yield return null;
		}
		if(statement == "Target"){
			// Fades any lock tip and waits until its instance is gone before opening the next
			// menu.
			UnlockFadeOut();
			while(lockTipDepthListener.instance){
				yield return null;
			}
			// chartList keeps the directly loaded menu so that the Start path can destroy it
			// later.
			if(!useAlphaBack){
				chartList = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName(targetMenu);
			}
			else{
				startGameMenuManager.instance.linkMenu = targetMenu;
				startGameMenuManager.instance.transitionInAll(1f);
			}
		}
		// Clearing this lets the next ChartInOut call through.
		needWait = false;
	}
}
