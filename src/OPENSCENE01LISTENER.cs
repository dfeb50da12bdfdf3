/*
 * Stages the opening sequence. Start parents the main camera to a set point, then places or spawns
 * the dragon and the selected character. As a coroutine, it plays the dragon's clips one after
 * another by polling IsPlaying each frame. When the dragon's mix clip ends, the dragon starts
 * running, and the character turns 180 degrees over its mix clip before it runs too. FixedUpdate
 * moves each of them forward once Start sets its flag. Awake sets the static instance that other
 * scripts use.
 */
using UnityEngine;
using System.Collections;

public class OPENSCENE01LISTENER : MonoBehaviour {

	/*the numbers of the active beginning*/
	public float fieldOfView;
	public Vector3 cameraLocalPosition;
	public Vector3 cameraLocalAngles;
	public Vector3 dragonScale = new Vector3(1f, 1f, 1f);
	public Vector3 characterScale = new Vector3(2f, 2f, 2f);
	public Transform cameraPoint;
	public AnimationClip dragonOpani; 
	public AnimationClip dragonMix;
	public AnimationClip dragonRun;
	public AnimationClip characterIdle2;
	public AnimationClip characterMix;
	public AnimationClip characterRun;
	public float mobileMulty = 1.5f;
	public float characterRunSpeed = 1f;
	public float dragonSpeed = 0.1f;
	public float characterSpeed = 0.2f;

	public Transform dragonPoint;
	public Transform characterPoint;

	public GameObject Dragon;
	public GameObject Character;
	GameObject thisDragon;
	GameObject thisCharacter;

	public static OPENSCENE01LISTENER instance;
	bool dragonRunStart = false;
	bool characterRunStart = false;

	public GameObject opSceneDragon {
		get {
			return thisDragon;
		}
	}

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	IEnumerator Start () {
		AudioManager.instance.playBackgroundMusic (true);
		// Only Android scales the speeds. For example, dragonSpeed 0.1 times 1.5 gives 0.15 per
		// physics step.
		if(Application.platform == RuntimePlatform.Android) {
			dragonSpeed *= mobileMulty;
			characterSpeed *= mobileMulty;
		}
		Camera.main.transform.parent = cameraPoint;
		Camera.main.transform.localPosition = cameraLocalPosition;
		Camera.main.transform.localEulerAngles = cameraLocalAngles;
		Camera.main.fieldOfView = fieldOfView;
		// Reuses the dragon that already exists when there is one, instead of spawning a new one.
		if(DragonAutoMove.dam_Instance) {
			thisDragon = DragonAutoMove.dam_Instance.gameObject;
			thisDragon.transform.position = dragonPoint.position;
			thisDragon.transform.rotation = dragonPoint.rotation;
		} else {
			thisDragon = Instantiate (Dragon, dragonPoint.position, dragonPoint.rotation) as GameObject;
		}
		thisDragon.transform.localScale = dragonScale;
		// With StaticData present, the selected character's prefab is spawned and sent its index
		// through updateWingState. DontRequireReceiver means a prefab without that method raises
		// no error.
		if(StaticData.instance) {
			int index = DataManager.instance.getSelectedCharacter();
			thisCharacter = Instantiate (StaticData.instance.getCharacterPrefab(index), characterPoint.position, characterPoint.rotation) as GameObject;
			thisCharacter.SendMessage("updateWingState", index, SendMessageOptions.DontRequireReceiver);
		} else {
			thisCharacter = Instantiate (Character, characterPoint.position, characterPoint.rotation) as GameObject;
		}
		thisCharacter.transform.localScale = characterScale;
		thisDragon.animation.clip = dragonOpani;
		thisDragon.animation.Play ();
		thisCharacter.animation.clip = characterIdle2;
		thisCharacter.animation.Play ();
		// The coroutine waits here frame by frame, so the mix clip only starts after this clip has
		// stopped playing.
		while (thisDragon.animation.IsPlaying(dragonOpani.name)) {
			yield return null;
		}
		thisDragon.animation.clip = dragonMix;
		thisDragon.animation.Play ();
		while (thisDragon.animation.IsPlaying(dragonMix.name)) {
			yield return null;
		}
		// Setting this flag makes FixedUpdate start moving the dragon while the character is still
		// turning.
		dragonRunStart = true;
		thisDragon.animation.clip = dragonRun;
		thisDragon.animation.Play ();
		float length = characterMix.length;
		Vector3 preAngles = thisCharacter.transform.eulerAngles;
		float preTime = 0f;
		thisCharacter.animation.clip = characterMix;
		thisCharacter.animation.Play ();
		while (preTime < length) {
			// The yaw grows in step with elapsed time. For example, with a 2-second clip and 1
			// second elapsed, 90 degrees are added.
			thisCharacter.transform.eulerAngles = preAngles + new Vector3(0f, preTime / length * 180f, 0f);
			preTime += Time.deltaTime;
			yield return null;
		}
		// The loop exits before setting a full turn, so the angle is snapped to exactly 180
		// degrees.
		thisCharacter.transform.eulerAngles = preAngles + new Vector3(0f, 180f, 0f);
		thisCharacter.animation [characterRun.name].speed = characterRunSpeed;
		thisCharacter.animation.clip = characterRun;
		thisCharacter.animation.Play ();
		characterRunStart = true;
	}

	void FixedUpdate() {
		if(dragonRunStart) {
			// The move is a fixed distance per FixedUpdate call, not scaled by time, so each speed
			// is a distance per physics step.
			thisDragon.transform.position += thisDragon.transform.forward * dragonSpeed;
		}
		if(characterRunStart) {
			thisCharacter.transform.position += thisCharacter.transform.forward * characterSpeed;
		}
	}
}
