/*
 * Starts Umeng analytics only on the first Awake of any instance, then reports level start, level
 * finish and payments under the configured level name.
 */
using UnityEngine;
using Umeng;

public class Example : MonoBehaviour {
	
	public string appKey;
	
	public string appStore;
	
	public string levelName;
	
	public static bool GA_STARTED = false; 
	
	public static Example instance = null;
	
	void Awake () {
		instance = this;
		// The instance is replaced on every Awake, but the static flag keeps the start call from
		// repeating.
		if (GA_STARTED) 
			return;
		GA_STARTED = true;
		Analytics.StartWithAppKeyAndChannelId(appKey, appStore);
	}
	
	public void StartLevel() {
		GA.StartLevel(levelName);
	}
	
	public void FinishLevel() {
		GA.FinishLevel(levelName);
	}
	
	public void Pay(float cash) {
		GA.Pay(cash, GA.PaySource.Source10, 1);
	}
	
}
