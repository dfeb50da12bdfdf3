/*
 * On click, unless a fade is already running, starts the fade, waits each frame until it ends,
 * then refreshes the login-award label.
 */
using UnityEngine;
using System.Collections;

public class ButtonGetListener :MonoBehaviour 
{
	IEnumerator OnClick()
	{
		UIFadeManager uifManager = GetComponent<UIFadeManager>();
		if (uifManager.isFading)
		{
			yield break;
		}
		uifManager.btnClicked();
		
		while(uifManager.isFading)
		{
			yield return null;
		}
		LoginAwardList.instance.SetAwardLabel();
	}
}
