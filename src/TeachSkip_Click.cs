/*
 * Handles the skip-tutorial click only once: it starts the button's fade, waits for it to end,
 * then ends training. clicked stays true afterwards.
 */
using UnityEngine;
using System.Collections;

public class TeachSkip_Click : MonoBehaviour {

	private bool clicked; // 防止点击跳过

	IEnumerator OnClick()
	{
		if(clicked) yield break;
		clicked = true;

		UIFadeManager uifManager = GetComponent<UIFadeManager>();
		uifManager.btnClicked();

		while(uifManager.isFading)
			yield return null;

		TrainManager.instance.EndTrain();
	}

}
