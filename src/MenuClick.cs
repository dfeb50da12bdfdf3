/*
 * A menu tile that opens its menu while allowing only one open at a time. OnClick takes the static
 * mClick lock, plays the fade, then broadcasts HideUI down metroPanel. Each receiver's HideUI
 * slides its config to Target, hides the panel and releases the lock. The collider only takes
 * clicks while the panel is fully opaque.
 */
using UnityEngine;
using System.Collections;

public class MenuClick : MonoBehaviour {
	
	bool needWait;
	public static MenuClick mClick = null;
	public UIPanel metroPanel;
	
	// Use this for initialization
	void Start () {
	}
	
	void Update(){
        if(collider){
		    collider.enabled = metroPanel.alpha == 1f ;
		}
	}
    IEnumerator OnClick() {
		if (needWait){ yield break ;}
        // mClick is one lock shared by every tile; HideUI, LevelUpMenuListener and PanelFadeIn
        // clear it.
        if(mClick) {yield break ;}
		needWait = true;
		mClick = this;
		UIFadeManager uifManager = this.GetComponent<UIFadeManager>();
		// Both flags are reset so that a tile without a fade manager does not keep the lock.
		if(!uifManager) {needWait = false ; mClick = null ; yield break ;}
		uifManager.btnClicked();
		while(uifManager.isFading){yield return null;}
		needWait = false;
		
		metroPanel.BroadcastMessage("HideUI",SendMessageOptions.DontRequireReceiver);
	}
	
	IEnumerator HideUI(){
		if(needWait){yield break ;}
		needWait = true;
		multyTransformConfig mtConfig = this.GetComponent<multyTransformConfig>();
		if(!mtConfig) {needWait = false ; yield break;}
		// A config that is already moving is left alone, and the lock stays as it is.
		if(mtConfig.needWait)  {needWait = false ; yield break;}
		mtConfig.lerpToStatePointInTime("Target",0.5f);
		while(mtConfig.needWait){yield return null;}
		// With alpha at 0, Update disables every tile collider on this panel.
		metroPanel.alpha = 0f;
		needWait = false ;
        mClick = null ;
	}
}
