/*
 * Shows the round count, read from DataManager on Start, each frame through the inherited chain
 * display, and starts the boss music.
 */
using UnityEngine;

public class RoundCount_Listener : hitChainListener {
	int roundCount;
	
	void Awake () {
		
	}
	
	protected void Start() {
		base.Start();
		roundCount = DataManager.instance.RoundCount;
		AudioManager.instance.playBossMusic(true);
	}
	
	void Update () {
		showChainCount_Center(roundCount,"Round");
	}
}
