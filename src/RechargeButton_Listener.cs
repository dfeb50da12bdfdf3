/*
 * When unActiveIfLock is set and the character is locked, this shows the unlock tip instead.
 * Otherwise it waits out any fade, fades the button, removes its collider, stores linkMenu on the
 * selection listener and eases the level-up menu out.
 */
using UnityEngine;
using System.Collections;

public class RechargeButton_Listener : MonoBehaviour {
	public string linkMenu;
	public LevelUpMenuListener lum_Listener;
	public bool unActiveIfLock = false;
	IEnumerator OnClick(){
		NewCharacterSelectionListener nsListener = NewCharacterSelectionListener.instance;
		if(unActiveIfLock && nsListener && nsListener.IsCurrentLocking){
			nsListener.ShowUnLockTip();
			yield break;
		}
		
		UIFadeManager uifManager = GetComponent<UIFadeManager>();
		if(uifManager){
			while(uifManager.isFading == true){
				yield return null;
			}
			uifManager.btnClicked();

		}
		
		Destroy(collider);
		
		// ChartInOut("Start") later reads this linkMenu and jumps straight to that menu.
		NewCharacterSelectionListener.instance.linkMenu = linkMenu;
		lum_Listener.EaseOut();
	}
}
