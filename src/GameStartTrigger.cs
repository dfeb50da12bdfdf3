/*
 * Ends the intro when the player's collider enters this trigger or when Skip is called. Skip sets
 * auto-start, resets the game's static members and destroys this object, whose OnDestroy releases
 * the skip panel loaded in Start.
 */
using UnityEngine;

public class GameStartTrigger : MonoBehaviour {

	void Awake () {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		skipUI = MenuLoader.getMyMenuLoader ().loadMenuByResolutionAndName ("AnimationSkip");
	}

	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.GetComponent<PlayerControllerHelper>()) {
			Skip();
		}
	}

	public void Skip() {
		StartButtonListener.autoStart = true;
		GameManager.instance.InitAllStaticMembers ();
		Destroy (gameObject);
	}

	public static GameStartTrigger instance;
	GameObject skipUI;

	void OnDestroy() {
		NGUIDelloc.getMyDelloc ().ReleasePanel (skipUI);
	}
}
