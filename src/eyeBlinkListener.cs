/*
 * Blinks a character's eye by swapping the eye material's texture: open for openTime, closed for
 * closedTime, then open again. Update starts a new cycle whenever none is running, so blinking
 * repeats. Awake assigns default textures to the eye, elbow and mouth materials and makes this the
 * static instance. Only that instance blinks.
 */
using UnityEngine;
using System.Collections;

public class eyeBlinkListener : MonoBehaviour {
	public static eyeBlinkListener instance;
	private PlayerControllerHelper pcHelper{
		get{
			return PlayerControllerHelper.instance;
		}
	}
	public Texture closedEye;
	public Material targetMaterial;
	public Material elbowMaterial;
	public Material mouthMaterial;
	public Texture defaultTexture;
	public Texture elbowTexture;
	public Texture mouthTexture;
	public float openTime = 1.0f;
	public float closedTime = 0.1f;
	bool isBlinking = false;
	void Awake(){
		instance = this;
		targetMaterial.mainTexture = defaultTexture;
		elbowMaterial.mainTexture = elbowTexture;
		mouthMaterial.mainTexture = mouthTexture;
	}
	
	void Update () {
		if (isBlinking || instance!=this)
			return;
		isBlinking = true;
		StartCoroutine (blinkProc ());
	}

	IEnumerator blinkProc(){
		yield return new WaitForSeconds (openTime);
		targetMaterial.mainTexture = closedEye;
		yield return new WaitForSeconds (closedTime);
		// Keeps the eye closed while the game is not playing and this object sits under the player
		// helper's root.
		while (!ValidDatas.instance.IsGamePlaying && transform.root==pcHelper.transform) {
			yield return null;
		}
		targetMaterial.mainTexture = defaultTexture;
		isBlinking = false;
	}
}
