/*
 * OnClick waits until MenuClick.mClick points at this object and the start menu panel is fully
 * transparent, then runs the one-second transition and clears mClick. Raising autoClick makes
 * Start send OnClick itself after 0.1 seconds, once.
 */
using UnityEngine;
using System.Collections;

public class StartMenuClick : MonoBehaviour {
	
	public startGameMenuManager sgmManager;
	
	public static bool autoClick = false;
	
	IEnumerator Start()
	{
		if(StartMenuClick.autoClick)
		{
			StartMenuClick.autoClick = false;
			yield return new WaitForSeconds(0.1f);
			SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update()
	{
		
	}
	
	IEnumerator OnClick()
	{
		while(!MenuClick.mClick || MenuClick.mClick.gameObject != this.gameObject)
		{
			yield return null;
		}
		
		while(MajorUIListener.instance.startGameMenuPanel.alpha != 0)
		{
			yield return null;
		}
		
		sgmManager.transitionInAll(1.0f);
		
		MenuClick.mClick = null;
	}
}
