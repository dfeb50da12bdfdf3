/*
 * Plays the round tip panel. Each child multyTransformConfig moves into its Start state, and the
 * tip waits for them one after another. Once the game is active it fades the panel out and
 * releases the root object. Update drives the Round hint's scale and fade on every frame while the
 * game is active.
 */
using UnityEngine;


using System.Collections;

public class RoundTipListener : MonoBehaviour
{
	private multyTransformConfig[] mtConfigs;
	
	private UIPanel uiPanel;
	
	public float transitionInTime = 0.25f;
	
	public float alphaZeroSpeed = 0.1f;
	
	public float scaleZeroSpeed = 0.1f;
	
	public float maxScale = 1.2f;
	
	// Use this for initialization
	IEnumerator Start ()
	{
		uiPanel = GetComponent <UIPanel> ();
		
		mtConfigs = GetComponentsInChildren <multyTransformConfig> ();
		
		for (int i = 0; i < mtConfigs.Length; i++)
		{
			mtConfigs [i].viewAsTargetStateMent ();
			
			mtConfigs [i].lerpToStatePointInTime ("Start", transitionInTime);
		}
		
		for (int i = 0; i < mtConfigs.Length; i++)
		{
			// Waits for each config in turn, with one extra frame between them.
			while (mtConfigs [i].needWait)
				yield return null;
			
			yield return null;
		}
		
		while (!GameManager.instance.isGameActive ())
			yield return null;
		
		#region	前置运动模块
		
		// Alpha drops by alphaZeroSpeed per frame, so 1 at 0.1 reaches 0 in about ten frames.
		while (this.uiPanel.alpha > 0)
		{
			uiPanel.alpha -= alphaZeroSpeed;
						
			yield return null;
		}
		
		#endregion
		
		NGUIDelloc.getMyDelloc ().ReleasePanel (this.transform.root.gameObject);
	}
	
	void Update ()
	{
		if (!GameManager.instance.isGameActive ())
			return;
		
		originalUIHint.getMyUIHint ().ScaleAndFadeKey ("Round", maxScale, scaleZeroSpeed, 1, alphaZeroSpeed);
	}
}
