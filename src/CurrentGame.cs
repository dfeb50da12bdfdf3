/*
 * Fills a results display once in Start. The score, rounded distance, level coins, diamond count
 * and score multiplier are each read from their singletons and passed to TotalScore.ShowNumber
 * with a row of sprites. The first four values get ten-sprite rows and the multiplier gets a
 * three-sprite row. Update does nothing.
 */
using UnityEngine;

public class CurrentGame : MonoBehaviour {
	
	private TotalScore totalscore;
	
	public UISprite Fraction_1;
	public UISprite Fraction_2;
	public UISprite Fraction_3;
	public UISprite Fraction_4;
	public UISprite Fraction_5;
	public UISprite Fraction_6;
	public UISprite Fraction_7;
	public UISprite Fraction_8;
	public UISprite Fraction_9;
	public UISprite Fraction_10;
	
	public UISprite Distance_1;
	public UISprite Distance_2;
	public UISprite Distance_3;
	public UISprite Distance_4;
	public UISprite Distance_5;
	public UISprite Distance_6;
	public UISprite Distance_7;
	public UISprite Distance_8;
	public UISprite Distance_9;
	public UISprite Distance_10;
	
	public UISprite Gold_1;
	public UISprite Gold_2;
	public UISprite Gold_3;
	public UISprite Gold_4;
	public UISprite Gold_5;	
	public UISprite Gold_6;		
	public UISprite Gold_7;
	public UISprite Gold_8;
	public UISprite Gold_9;
	public UISprite Gold_10;	
	
	public UISprite Diamonds_1;
	public UISprite Diamonds_2;
	public UISprite Diamonds_3;
	public UISprite Diamonds_4;
	public UISprite Diamonds_5;	
	public UISprite Diamonds_6;
	public UISprite Diamonds_7;
	public UISprite Diamonds_8;
	public UISprite Diamonds_9;
	public UISprite Diamonds_10;
	
	public UISprite SP5_1;
	public UISprite SP5_2;
	public UISprite SP5_3;	
	
	protected UISprite[] TotalScores;
	protected UISprite[] Distances;
	protected UISprite[] Golds;
	protected UISprite[] Diamonds;
	protected UISprite[] SP;
	
	
	void Start ()
	{
		
		this.totalscore = new TotalScore();
		
		int   score = DataManager.instance.getScore(true);
		
		// Each row is listed from the _10 field down to _1, so index 0 holds the highest-numbered
		// sprite. This order is exactly what ShowNumber receives, so swapping it changes which
		// sprite each position of the number lands on.
		TotalScores = new UISprite[] {Fraction_10,Fraction_9,Fraction_8,Fraction_7,Fraction_6,
				                      Fraction_5,Fraction_4,Fraction_3,Fraction_2,Fraction_1};
		totalscore.ShowNumber(score,TotalScores);
		
		float distance = RUNNNERACHIEVEMENTS.instance.SumJurney;
		
		// RoundToInt sends halves to the even integer, so a distance of 1234.5 shows 1234 and
		// 1235.5 shows 1236.
		int  distances = Mathf.RoundToInt(distance);
		
		Distances = new UISprite[] {Distance_10,Distance_9,Distance_8,Distance_7,Distance_6,
				                    Distance_5,Distance_4,Distance_3,Distance_2,Distance_1};
		
		totalscore.ShowNumber(distances,Distances);
		
		int   coins = DataManager.instance.getLevelCoins();
		
		Golds = new UISprite[] { Gold_10, Gold_9, Gold_8, Gold_7, Gold_6,
				                 Gold_5,Gold_4, Gold_3, Gold_2, Gold_1};
		
		totalscore.ShowNumber(coins,Golds);
		
		int   diamonds = DataManager.instance.DiamondCount;
		
		Diamonds = new UISprite[] { Diamonds_10, Diamonds_9, Diamonds_8, Diamonds_7, Diamonds_6,
				                    Diamonds_5,Diamonds_4, Diamonds_3, Diamonds_2, Diamonds_1};
		
		totalscore.ShowNumber(diamonds,Diamonds);
		
		// The cast truncates toward zero, so a multiplier of 2.9 is shown as 2.
		int   multy = (int)MissionManager.instance.getScoreMultiplier();
		
		SP = new UISprite[] { SP5_3, SP5_2, SP5_1};
		
		totalscore.ShowNumber(multy,SP);

	}
	
	void Update ()
	{

	}
}
