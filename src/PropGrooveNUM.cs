/*
 * Shows the diamond count on three sprites and the total coin count on five, refreshing both from
 * DataManager every frame. Start hides all eight sprites first, so a sprite stays hidden unless
 * ShowNumber turns it back on.
 */
using UnityEngine;

public class PropGrooveNUM : MonoBehaviour {

	public UISprite Diamonds_1;
	public UISprite Diamonds_2;
	public UISprite Diamonds_3;
	public UISprite Gold_1;
	public UISprite Gold_2;
	public UISprite Gold_3;
	public UISprite Gold_4;
	public UISprite Gold_5;
	protected UISprite[] Diamonds;
	protected UISprite[] Golds;
	private TotalScore totalscore;
	void Start () {
		this.totalscore = new TotalScore();
		Diamonds_1.gameObject.SetActive(false);
		Diamonds_2.gameObject.SetActive(false);
		Diamonds_3.gameObject.SetActive(false);
		Gold_1.gameObject.SetActive(false);
		Gold_2.gameObject.SetActive(false);
		Gold_3.gameObject.SetActive(false);
		Gold_4.gameObject.SetActive(false);
		Gold_5.gameObject.SetActive(false);
	}

	void Update () {
		int diamonds = DataManager.instance.DiamondCount;
		// The arrays are rebuilt each frame, highest-numbered field first, which is the same order
		// CurrentGame uses.
		Diamonds = new UISprite[] { Diamonds_3, Diamonds_2, Diamonds_1};
		this.totalscore.ShowNumber(diamonds ,Diamonds);
		
		int coins = DataManager.instance.getTotalCoins();
		Golds = new UISprite[] { Gold_5,Gold_4, Gold_3, Gold_2, Gold_1};
		totalscore.ShowNumber(coins, Golds);
	}
}
