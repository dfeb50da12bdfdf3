using UnityEngine;
using System.Collections;

/// <summary>
/// Balances and records kept in PlayerPrefs, and the counters of the current run that the daily
/// tasks and result screens read. A run lives as long as the scene, so the counters start at 0.
/// </summary>
public class DataManager : MonoBehaviour {

	public static DataManager instance;

	public int coinScore = 10;
	public int wavesPerRun = 3;
	public int maxBossLevel = 5;
	public int coinAwardPerLevel = 500;
	public int diamondAwardPerLevel = 1;

	int selectedCharacter, totalCoins, totalDiamond, highScore, farthestDistance, maxCoinCount,
		maxDiamondCount, playCount, totalDistance, roundCount, levelCoins, levelDiamonds;
	float distance;
	bool scoreRecorded, bossFrozen = true;

	public int KillCount { get; private set; }
	public int JumpTime { get; private set; }
	public int DeathTime { get; private set; }
	public int ReliveTime { get; private set; }
	public int SpeedUptime { get; private set; }
	public int MagnetTime { get; private set; }
	public int InvincibleTime { get; private set; }
	public int DoubleCoinTime { get; private set; }
	public int WaveCount { get; private set; }

	void Awake() {
		instance = this;
		selectedCharacter = PlayerPrefs.GetInt("SelectedCharacter", 0);
		totalCoins = PlayerPrefs.GetInt("TotalCoins", 0);
		totalDiamond = PlayerPrefs.GetInt("TotalDiamond", 0);
		highScore = PlayerPrefs.GetInt("HighScore", 0);
		farthestDistance = PlayerPrefs.GetInt("FarthestDistance", 0);
		maxCoinCount = PlayerPrefs.GetInt("MaxCoinCount", 0);
		maxDiamondCount = PlayerPrefs.GetInt("MaxDiamondCount", 0);
		playCount = PlayerPrefs.GetInt("PlayCount", 0);
		totalDistance = PlayerPrefs.GetInt("TotalDistance", 0);
		roundCount = PlayerPrefs.GetInt("RoundCount", 0);
		WaveCount = wavesPerRun;
	}

	public int getSelectedCharacter() { return selectedCharacter; }

	public void setSelectedCharacter(int index) {
		selectedCharacter = index;
		PlayerPrefs.SetInt("SelectedCharacter", index);
	}

	public GameObject getCharacterPrefab(int index) {
		return StaticData.instance.getCharacterPrefab(index);
	}

	public int getTotalCoins() { return totalCoins; }
	public int getTotalDiamond() { return totalDiamond; }
	public int DiamondCount { get { return totalDiamond; } }
	public int getLevelCoins() { return levelCoins; }
	public int getDistance() { return (int)distance; }
	public int getHighScore() { return highScore; }
	public int getFarthestDistance() { return farthestDistance; }
	public int getMaxCoinCount() { return maxCoinCount; }
	public int getMaxDiamondCount() { return maxDiamondCount; }
	public int getPlayCount() { return playCount; }
	public int getTotalDistance() { return totalDistance; }

	/// <summary>
	/// Metres run plus coinScore per coin, times the achievement multiplier when multiplied.
	/// </summary>
	public int getScore(bool multiplied) {
		float score = distance + levelCoins * coinScore;
		if (multiplied) score *= MissionManager.instance.getScoreMultiplier();
		return (int)score;
	}

	public void addToTotalCoin(int coins) {
		totalCoins += coins;
		gameOver();
	}

	public void addDiamond(int diamonds) {
		totalDiamond += diamonds;
		gameOver();
	}

	/// <summary>
	/// Writes the balances and the total play time.
	/// </summary>
	public void gameOver() {
		PlayerPrefs.SetInt("TotalCoins", totalCoins);
		PlayerPrefs.SetInt("TotalDiamond", totalDiamond);
		if (GameTime_Listener.instance) PlayerPrefs.SetFloat("GameTime", GameTime_Listener.instance.PlayTime);
	}

	public void collectCoins(int coins) {
		levelCoins += coins;
		addToTotalCoin(coins);
	}

	/// <summary>
	/// One diamond picked up in the run.
	/// </summary>
	public void updateDiamond() {
		levelDiamonds++;
		addDiamond(1);
	}

	public void updateDistance(float sumJurney) {
		distance = sumJurney;
	}

	/// <summary>
	/// Books the finished run into the records once, however often the result screen opens.
	/// </summary>
	public void recordLastScore() {
		if (scoreRecorded) return;
		scoreRecorded = true;
		int score = getScore(true);
		if (score > highScore || !PlayerPrefs.HasKey("HighScore")) {
			highScore = score;
			PlayerPrefs.SetInt("HighScore", highScore);
		}
		farthestDistance = Mathf.Max(farthestDistance, getDistance());
		maxCoinCount = Mathf.Max(maxCoinCount, levelCoins);
		maxDiamondCount = Mathf.Max(maxDiamondCount, levelDiamonds);
		playCount++;
		totalDistance += getDistance();
		PlayerPrefs.SetInt("FarthestDistance", farthestDistance);
		PlayerPrefs.SetInt("MaxCoinCount", maxCoinCount);
		PlayerPrefs.SetInt("MaxDiamondCount", maxDiamondCount);
		PlayerPrefs.SetInt("PlayCount", playCount);
		PlayerPrefs.SetInt("TotalDistance", totalDistance);
		gameOver();
	}

	/// <summary>
	/// Pays the relive, 2^(ResurrectionNumber-1) diamonds, and brings the runner back.
	/// </summary>
	public bool diamondRelive() {
		int cost = 1 << (PlayerPrefs.GetInt("ResurrectionNumber", 1) - 1);
		if (totalDiamond < cost) return false;
		addDiamond(-cost);
		GameManager.instance.gameRelive(true);
		return true;
	}

	public void UseWave() {
		if (WaveCount > 0) WaveCount--;
		strategyButtonListener.instance.UpdateLabel();
	}

	public void Kill() { KillCount++; }
	public void Jump() { JumpTime++; }
	public void AddDeathTime() { DeathTime++; }
	public void AddReliveTime() { ReliveTime++; }
	public void SpeedUp() { SpeedUptime++; }
	public void Magnet() { MagnetTime++; }
	public void Invincible() { InvincibleTime++; }
	public void DoubleCoin() { DoubleCoinTime++; }

	/// <summary>
	/// The boss stays frozen until boss mode opens; unfreezing it starts the next round.
	/// </summary>
	public bool freezeBoss {
		get { return bossFrozen; }
		set {
			if (bossFrozen && !value) PlayerPrefs.SetInt("RoundCount", ++roundCount);
			bossFrozen = value;
		}
	}

	public int RoundCount { get { return roundCount; } }
	public int BossLevel { get { return Mathf.Clamp(roundCount, 1, maxBossLevel); } }
	public int BossCoinAward { get { return coinAwardPerLevel * BossLevel; } }
	public int BossDiamondAward { get { return diamondAwardPerLevel * BossLevel; } }
}
