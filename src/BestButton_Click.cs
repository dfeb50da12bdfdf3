/*
 * A variant of the animated button. Its transform slides between its Target and Start points as
 * the parent panel's alpha changes. A click waits for the fade to begin, then sends the start menu
 * manager to targetLinkMenu.
 */
using UnityEngine;
using System.Collections;

public class BestButton_Click : AnimationButton_Click {
	public multyTransformConfig mtConfig;
	public UIPanel parentPanel;
	Vector3 positionStart;
	Vector3 positionTarget;

	void Awake(){
		mtConfig.fetchStatePoint("Target");
		positionTarget = mtConfig.getStatePoint("Target");
		positionStart= mtConfig.getStatePoint("Start");
	}

	void Update(){
		// Alpha 0 puts it at Target and alpha 1 at Start; for example, alpha 0.5 places it halfway
		// between them.
		mtConfig.transform.position = Vector3.Lerp(positionTarget,positionStart,parentPanel.alpha);
	}

	IEnumerator OnClick(){
		UIFadeManager uifManager = GetComponent<UIFadeManager>();
		if(uifManager){
			uifManager.btnClicked();
		
			while(uifManager.isFading == false){
				yield return null;
			}
		}
		startGameMenuManager.instance.linkMenu = targetLinkMenu;
		startGameMenuManager.instance.transitionInAll(1f);
	}
}
