/*
 * A shop item with an owned count. Start renders the item, binds the buy button, shows the count
 * and description, and builds the cost label. propBuyClick either charges coins and diamonds and
 * raises the count stored in PlayerPrefs, or sends the player to the "IAP" menu; it re-renders in
 * both cases.
 */
using UnityEngine;

public class propsManager:itemManager
{
	
	public int coinUse;
	
	public int diamondUse;
	
	public UILabel costLabel;
	
	public UILabel propCountLabel;
	
	public UILabel additiveDiscriptionLabel;

	public string additiveDiscription;
	
	void Start () {
	
		RenderItem(lInfo);
		UIEventListener.Get(BuyBtn).onClick = propBuyClick;
		this.prop_Init();
		costLabel.text = string.Empty;
		// Only nonzero costs are shown. When both are set they are joined with coins first.
		if(this.coinUse != 0)
		costLabel.text += this.coinUse + "金币";
		if (this.diamondUse != 0)
		costLabel.text += this.diamondUse + "钻";
	}
	
	private void prop_Init()
	{
		this.propCountLabel.text = "已拥有:" + this.level;
		this.additiveDiscriptionLabel.text = this.additiveDiscription;
	}
	
	public void propBuyClick(GameObject btn)
	{
		if(!PROP_USE_ENABLE.instance.canBuy(InfoName)){
			return;
		}
		UIFadeManager uifManager = this.BuyBtn.GetComponent<UIFadeManager>();
		if(uifManager)
		{
			if(uifManager.isFading)
			{
				return;
			}
			else
			{
				uifManager.btnClicked();
			}
		}
		AudioManager.instance.playSoundEffect(SoundEffects.BUYSOUNDEFFECT,false);
		// The count is reread from PlayerPrefs under InfoName + refferKey + characterId, with 0 if
		// absent, so the increment starts from the stored value.
		this.level = PlayerPrefs.GetInt(InfoName+refferKey+characterId,0);
		int needCoin = this.coinUse;
		int surplusCoin = DataManager.instance.getTotalCoins();
		int needDmd = this.diamondUse;
		int surplusDmd = DataManager.instance.getTotalDiamond();
		// Both balances must cover their costs. For example, coinUse 500 with only 300 coins fails
		// even if diamonds suffice, and nothing is deducted.
		if(surplusCoin >= needCoin && surplusDmd >= needDmd)
		{
			DataManager.instance.addToTotalCoin(-needCoin);
			DataManager.instance.addDiamond(-needDmd);
			DataManager.instance.gameOver();
			this.level ++;
			PlayerPrefs.SetInt(InfoName+refferKey+characterId,this.level);
			RankAsBoughtSequence.instance.recordPurchase(lInfo.itemName);
			GamePillingListener.instance.PurchaseSuccessTip(tipPoint,false);
		}
		else
		{
			NewCharacterSelectionListener.instance.linkMenu = "IAP";
			LevelUpMenuListener.instance.EaseOut();
		}
		RenderItem(currentInfo);
		prop_Init();
	}
}
