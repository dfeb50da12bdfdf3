using UnityEngine;
using System.Collections;

/// <summary>
/// Shows and hides the tutorial hints, one object per TutorialType.
/// </summary>
public class GUIManager : MonoBehaviour {

	public static GUIManager instance;

	public GameObject[] tutorialHints;

	void Awake() {
		instance = this;
	}

	public void showTutorial(bool show, TutorialType tutorialType) {
		tutorialHints[(int)tutorialType].SetActive(show);
	}
}
