/*
 * Shows the player's lifetime records on the results screen. Start reads four per-run bests and
 * four running totals from DataManager and writes each one as plain integer text to its label.
 */
using UnityEngine;

public class ResultsGame : MonoBehaviour 
{
	public UILabel maxScoreLabel; // 最高得分
	public UILabel maxDistanceLabel; // 最远距离
	public UILabel maxCoinCountLabel; //  单次最多金币
	public UILabel maxDiamondLabel; // 单次最多钻石

	public UILabel gameTotalTimeLabel; //  总共游戏次数
	public UILabel totalDistanceLabel; //总的游戏距离
	public UILabel totalCoinCountLabel; // 总的金币数
	public UILabel totalDiamondCountLabel; //总的钻石数


	// Use this for initialization
	void Start () 
	{
		// Read only once in Start, so later changes in DataManager do not appear until the object
		// starts again.
		int maxScore = DataManager.instance.getHighScore(); // 最高得分
		int farthestDistance = DataManager.instance.getFarthestDistance(); // 最远距离
		int maxCoinCount = DataManager.instance.getMaxCoinCount(); //  单次最多金币
		int maxDiamondCount = DataManager.instance.getMaxDiamondCount(); // 单次最多钻石

		int gamePlayCount = DataManager.instance.getPlayCount(); //  总共游戏次数
		int totalDistance = DataManager.instance.getTotalDistance(); //总的游戏距离
		int totalCoinCount = DataManager.instance.getTotalCoins(); // 总的金币数
		int totalDiamondCount = DataManager.instance.getTotalDiamond(); //总的钻石数

		// Plain ToString with no format, so large totals are shown without digit grouping.
		maxScoreLabel.text = maxScore.ToString ();
		maxDistanceLabel.text = farthestDistance.ToString ();
		maxCoinCountLabel.text = maxCoinCount.ToString ();
		maxDiamondLabel.text = maxDiamondCount.ToString ();

		gameTotalTimeLabel.text = gamePlayCount.ToString ();
		totalDistanceLabel.text = totalDistance.ToString ();
		totalCoinCountLabel.text = totalCoinCount.ToString ();
		totalDiamondCountLabel.text = totalDiamondCount.ToString ();
	}
	

}
