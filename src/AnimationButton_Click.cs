/*
 * Shows the unlock tip and stops when unActiveIfLock is set and the character is locked. Otherwise
 * it fades this button and every linked button, then sends the selection listener to
 * targetLinkMenu and clears its lock.
 */
using UnityEngine;
using System.Collections;

public class AnimationButton_Click : PurchaseButton {

	public bool unActiveIfLock = false;

	public UIFadeManager[] linkTransferButtons;
	public string targetLinkMenu;
	public bool useAlphaBack = true;
	IEnumerator OnClick(){
		NewCharacterSelectionListener nsListener = NewCharacterSelectionListener.instance;
		if(unActiveIfLock && nsListener && nsListener.isLocking){
			nsListener.ShowUnLockTip();
			yield break;
		}
		UIFadeManager uifManager = GetComponent<UIFadeManager>();
		if(uifManager){
			uifManager.btnClicked();
			for(int i=0; i<linkTransferButtons.Length; i++){
				linkTransferButtons[i].btnClicked();
			}
			// This waits only until the fade has started (isFading turns true), not until it has
			// ended.
			while(uifManager.isFading == false){
				yield return null;
			}
		}
		

		// This uses the static instance directly, while the null check on nsListener only guards
		// the line after it.
		NewCharacterSelectionListener.instance.ChartInOut(useAlphaBack,targetLinkMenu);

		if(nsListener){
			nsListener.isLocking = false;
		}
	}
}
