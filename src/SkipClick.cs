/*
 * On click, waits for the attached fade manager's fade to end, if there is one, then calls
 * GameStartTrigger's Skip.
 */
using UnityEngine;
using System.Collections;

public class SkipClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
		uifManager = GetComponent<UIFadeManager> ();
	}

	UIFadeManager uifManager;

	IEnumerator OnClick() {
		if(uifManager) {
			uifManager.btnClicked();
			while(uifManager.isFading) {
				yield return null;
			}
		}
		GameStartTrigger.instance.Skip();
	}
}
