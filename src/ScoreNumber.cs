/*
 * Writes the run score, rounded distance, level coins and kill count into four labels once at
 * start. Note that the label named multyLabel receives the kill count.
 */
using UnityEngine;

public class ScoreNumber : MonoBehaviour {

	public UILabel  scoreLabel;
	
	public UILabel distanceLabel;
	
	public UILabel coinLabel;
	
	public UILabel multyLabel;

	void Start ()
	{
		int   score = DataManager.instance.getScore(true);
		
		float distance = RUNNNERACHIEVEMENTS.instance.SumJurney;
		
		int  distances = Mathf.RoundToInt(distance);
		
		int   coins = DataManager.instance.getLevelCoins();
		
		int   killCount = DataManager.instance.KillCount;
		
		this.scoreLabel.text = score.ToString();
		this.distanceLabel.text = distances.ToString();
		this.coinLabel.text = coins.ToString();
		this.multyLabel.text = killCount.ToString();
	}
}
