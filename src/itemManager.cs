/*
 * Base class for one upgradable item row. Its level is kept in PlayerPrefs under itemName +
 * refferKey + characterId. RenderItem(LevelInfo) reads that level, starts the icon animation,
 * lights the level icons, shows the cost or max text and writes the description. The
 * three-argument overload renders a given level into another itemInfo without reading PlayerPrefs.
 * costButtonClick reads the level again, charges coinCost[level], saves level+1, re-renders and
 * fires ecEvent. If coins run short it sets the IAP link and eases the level-up menu out.
 */
using UnityEngine;
using System.Collections;

public class itemManager : MonoBehaviour {
    public Transform tipPoint;
	public LevelInfo lInfo ;
	public itemInfo item ;
    protected LevelInfo currentInfo ;
	public GameObject BuyBtn ;

    /// <summary>
    /// Static, so every manager reads and writes levels for the same selected character.
    /// </summary>
    static public int characterId = 0 ;

	protected string InfoName ;
	protected int level ;
	
	protected event endClickEvent ecEvent;
	public string refferKey = "Character";

	protected void Start () {
        RenderItem(lInfo);
        UIEventListener.Get(BuyBtn).onClick = costButtonClick ;
	}

	public void RenderItem(LevelInfo lInfo){
		InfoName = lInfo.itemName ;
		// Restarting the coroutine replaces any icon animation already running.
		if(item.icon) { StopAllCoroutines(); StartCoroutine(playAnimation(lInfo));}
		level = PlayerPrefs.GetInt(InfoName+refferKey+characterId,0);
		if(item.levelIcons.Length>0){
            // Icons are lit for i < level, so level 3 lights icons 0, 1 and 2.
            for(int i= item.levelIcons.Length-1 ;i>=0 ;i--){ item.levelIcons[i].alpha = i>=level?0:1 ;}
        }
		if(item.MoneyIcons){
			// Levels 0 to 4 index coinCost; at 5 or above the max text is shown instead.
			if(level<5){item.MoneyIcons.text = lInfo.coinCost[level] + "金币";}
			else {item.MoneyIcons.text = "满级" ;}
		}
		if(item.DiscriptionLabel){
			item.DiscriptionLabel.text = lInfo.discription ;
		}
		currentInfo = lInfo ;
	}

	public void RenderItem(LevelInfo lInfo,int level,itemInfo item){
		InfoName = lInfo.itemName ;
		// This overload leaves level and currentInfo unchanged.
		if(item.icon) { StopAllCoroutines(); StartCoroutine(playAnimation(lInfo));}
		if(item.levelIcons.Length>0){
            for(int i= item.levelIcons.Length-1 ;i>=0 ;i--){ item.levelIcons[i].alpha = i>=level?0:1 ;}
        }
		if(item.MoneyIcons){
			if(level<5){item.MoneyIcons.text = lInfo.coinCost[level] + "金币";}
			else {item.MoneyIcons.text = "满级" ;}
		}
		if(item.DiscriptionLabel){
			item.DiscriptionLabel.text = lInfo.discription ;
		}
	}
    protected Texture[] seriazeAnims;
    IEnumerator playAnimation(LevelInfo lInfo){
        if(lInfo.iconSeriaze.Length==0){yield break ;}
        int index = 0 ;
        seriazeAnims = new Texture[lInfo.iconSeriaze.Length];
        for(int i = 0 ;i<seriazeAnims.Length ;i++){
            seriazeAnims[i] = (Texture)Resources.Load(lInfo.folderPath+lInfo.iconSeriaze[i],typeof(Texture));
        }
        while(true){
            index %= lInfo.iconSeriaze.Length;
            item.icon.mainTexture = seriazeAnims[index];
            // Frame 0 is held for 2 seconds and each later frame for 0.1 seconds, each plus one
            // extra frame.
            if(index == 0)
                yield return new WaitForSeconds(2f);
            else 
                yield return new WaitForSeconds(0.1f);
            index ++ ; yield return null;
        }
    }

	public void costButtonClick(GameObject btn){
        level = PlayerPrefs.GetInt(InfoName+refferKey+characterId,0);
        // Once level reaches the number of level icons, the item is maxed and the click does
        // nothing.
        if(level >= item.levelIcons.Length){ return ;}
		UIFadeManager uifManager ;
        uifManager = BuyBtn.GetComponent<UIFadeManager>();
        if(uifManager){ 
            if(uifManager.isFading){return ;}else {uifManager.btnClicked();}
        }
		if(level<=item.levelIcons.Length-1){
			int coin = currentInfo.coinCost[level];
			int coinBlance =DataManager.instance.getTotalCoins();
			if(coinBlance >= coin){
				DataManager.instance.addToTotalCoin(-coin);
				// The max text is set before the increment, when buying the final level.
				if(level == item.levelIcons.Length-1) {item.MoneyIcons.text = "满级";}
				item.levelIcons[level].alpha = 1f;
				level = level+1 ;
				PlayerPrefs.SetInt(InfoName+refferKey+characterId,level);
                GamePillingListener.instance.PurchaseSuccessTip(tipPoint,false);
			}else {
                NewCharacterSelectionListener.instance.linkMenu = "IAP";
                LevelUpMenuListener.instance.EaseOut();
            }
		}
		// The re-render reads the saved level again, so the lit icons match PlayerPrefs.
		RenderItem(currentInfo);
		// CharacterLevelUpManager hooks its Init here to refresh its next-level column.
		if(ecEvent != null) {ecEvent.Invoke();}
	}
}
