/*
 * This coroutine runs the end of a boss round. It waits for the PanelFadeIn to start and then
 * finish fading out, and holds for fadeInStay seconds. It then credits the boss coin and diamond
 * awards and fades the panel and both award hints frame by frame. Finally it closes all menus and
 * resumes the background music.
 */
using UnityEngine;
using System.Collections;

public class BossEndRound_Listener : MonoBehaviour {
	public PanelFadeIn pfIn;
	public float fadeInStay = 2f;
	public float transitionInTime = 0.25f;
	UIPanel uiPanel;
	public float alphaZeroSpeed = 0.1f;
	
	public float scaleZeroSpeed = 0.1f;
	public float maxScale = 2.4f;
	
	// Use this for initialization
	IEnumerator Start () {
		uiPanel = GetComponent<UIPanel>();
		// The two loops must run in this order, because the first waits for the fade-out to begin
		// and the second for it to end.
		while(pfIn.isFadingOut == false){
			yield return null;
		}
		while(pfIn.isFadingOut == true){
			yield return null;
		}
		yield return new WaitForSeconds(fadeInStay);
		
		int coinAward = DataManager.instance.BossCoinAward;
		int diamondAward = DataManager.instance.BossDiamondAward;
		DataManager.instance.addDiamond(diamondAward);
		DataManager.instance.addToTotalCoin(coinAward);
		
		// Alpha drops by alphaZeroSpeed each frame, so with 0.1 the loop runs about ten frames,
		// and both hints are scaled and faded on every pass.
		while(uiPanel.alpha > 0f){
			uiPanel.alpha -= alphaZeroSpeed;
		
			originalUIHint.getMyUIHint().ScaleAndFadeKey("BossCoin",maxScale,scaleZeroSpeed,1f,alphaZeroSpeed);
			originalUIHint.getMyUIHint().ScaleAndFadeKey("BossDiamond",maxScale,scaleZeroSpeed,1f,alphaZeroSpeed);
			yield return null;
		}
		
		startGameMenuManager.instance.transitionOutAll();
		AudioManager.instance.playBackgroundMusic(true);
	}
}
