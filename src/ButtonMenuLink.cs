/*
 * On click, this waits until no other MenuClick owner is active and this button's fade has ended.
 * It releases the root panel when a shop listener exists, then sends the start menu manager to
 * linkName.
 */
using UnityEngine;
using System.Collections;

public class ButtonMenuLink : MonoBehaviour {
	public string linkName;
	UIFadeManager uifManager;

	// Use this for initialization
	void Start () {
		uifManager = GetComponent<UIFadeManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator OnClick(){
		// This waits while MenuClick.mClick points at a different object; when it is null or
		// points at this object, the code goes on.
		while(MenuClick.mClick && MenuClick.mClick.gameObject != gameObject){
			yield return null;
		}
		if(uifManager && uifManager.isFading == true){
			while(true){
				if(uifManager.isFading == true){
					yield return null;
				}
				else break;
			}
		}
		if(ShopListenerUI.instance){
			NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
		}
		startGameMenuManager.instance.linkMenu = linkName;
		startGameMenuManager.instance.transitionInAll(1f);
	}
}
