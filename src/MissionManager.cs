using UnityEngine;
using System.Collections;

/// <summary>
/// Counts the achievements earned so far; each one raises the score multiplier by one.
/// </summary>
public class MissionManager : MonoBehaviour {

	public static MissionManager instance;

	[HideInInspector]
	public int achieveMentCount;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// The coin achievements already marked in PlayerPrefs.
	/// </summary>
	public int coinMentCount {
		get {
			int count = 0;
			coinAchieveSetment[] settings = COINACHIEVEMANAGER.instance.caSetments;
			for (int i = 0; i < settings.Length; i++) {
				if (PlayerPrefs.HasKey(settings[i].achieveName)) count++;
			}
			return count;
		}
	}

	public float getScoreMultiplier() {
		return 1 + achieveMentCount;
	}
}
