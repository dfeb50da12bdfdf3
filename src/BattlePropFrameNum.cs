/*
 * Each frame this copies the level coins, score and total diamonds from DataManager into three
 * labels. On Start, every multyTransformConfig is passed through viewAsTargetStateMent and lerped
 * to its Start state. When the game stops being active, Update sends them all back to Target, once
 * only because of needWait. A coroutine then waits for those moves before releasing the whole root
 * panel.
 */
using UnityEngine;
using System.Collections;

public class BattlePropFrameNum : MonoBehaviour {
	public UILabel coinLabel;
	public UILabel scoreLabel;
	public UILabel diamondLabel;
	
	public multyTransformConfig[] mtConfigs;
	bool needWait = false;
	public float transitionInTime = 0.25f;
	public float transitionOutTime = 0.25f;
	
	void Start(){
		
		for(int i=0; i<mtConfigs.Length; i++){
			mtConfigs[i].viewAsTargetStateMent();
			mtConfigs[i].lerpToStatePointInTime("Start",transitionInTime);
		}
	}
	
	void Update () {
		coinLabel.text = DataManager.instance.getLevelCoins().ToString();
		scoreLabel.text = DataManager.instance.getScore(true).ToString();
		diamondLabel.text = DataManager.instance.getTotalDiamond().ToString();
		
		if(!GameManager.instance.isGameActive() && needWait == false){
			needWait = true;
			for(int i=0; i<mtConfigs.Length; i++){
				mtConfigs[i].lerpToStatePointInTime("Target",transitionOutTime);
			}
			StartCoroutine(lateRelease());
		}
	}
	
	
	/// <summary>
	/// The configs are checked in order, waiting while each reports needWait plus one more frame,
	/// so release happens only after every transition has finished.
	/// </summary>
	IEnumerator lateRelease(){
		for(int i=0; i<mtConfigs.Length; i++){
			while(mtConfigs[i].needWait){
				yield return null;
			}
			yield return null;
		}
		NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
	}
}
