/*
 * Shows the tutorial of tutorialType while a Player-layer collider is inside this trigger and
 * hides it on exit. Both calls reach GUIManager at the end of the frame.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class TutorialTrigger : MonoBehaviour {

	public TutorialType tutorialType;

	private int playerLayer;
	
	public void Awake()
	{
		// Cached once, so each trigger event compares integers instead of looking up the name.
		playerLayer = LayerMask.NameToLayer("Player");
		enabled = false;
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer.Equals(playerLayer))
		{
			StartCoroutine(showTutorial(true));
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer.Equals(playerLayer))
		{
			StartCoroutine(showTutorial(false));
		}
	}
	
	
	IEnumerator showTutorial(bool show)
	{
		yield return new WaitForEndOfFrame();
		GUIManager.instance.showTutorial(show,tutorialType);
	}
}
