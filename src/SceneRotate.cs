/*
 * Sets up a character preview scene on top of CharacterSelectionSceneryListener. Outside play
 * mode, Start records the camera and player markers in inherited fields, and Update keeps a
 * spawned preview dragon on its marker. In play mode, Start saves the main camera's state and
 * moves it under a new temporary parent at the camera marker. It then spawns the selected
 * character running and places any existing dragon. Update spins this object each frame, and
 * OnDestroy unparents the camera.
 */
using UnityEngine;

public class SceneRotate : CharacterSelectionSceneryListener {	
	/*the numbers of the active beginning*/
	public GameObject previewDragon;
	public float rotateSpeed = -15f;
	public Transform dragonPoint;
	public Vector3 dragonScale = new Vector3(1f, 1f, 1f);

	void Awake() {
	}
	
	// Use this for initialization
	void Start () {
		// Outside play mode, only the marker poses are copied, and setup stops there.
		if(!Application.isPlaying) {
			cameraPosition = cameraTransform.position;
			cameraAngles = cameraTransform.eulerAngles;
			playerPosition = playerTransform.position;
			playerAngles = playerTransform.eulerAngles;
			return;
		}
		if(!StaticData.instance) return;
		// The camera's pose and field of view are saved in inherited fields before it is moved.
		preCameraPos = Camera.main.transform.position;
		preCameraRot = Camera.main.transform.rotation; 
		preFieldOfView = Camera.main.fieldOfView;
		GameObject cameraParent = new GameObject("temp");
		cameraParent.transform.position = cameraTransform.position;
		cameraParent.transform.rotation = cameraTransform.rotation;
		Camera.main.transform.position = cameraTransform.position;
		Camera.main.transform.rotation = cameraTransform.rotation;
		Camera.main.transform.parent = cameraParent.transform;
		Camera.main.fieldOfView = fieldOfView;

		int index = DataManager.instance.getSelectedCharacter();
		GameObject curPrefab = StaticData.instance.getCharacterPrefab(index);
		// The character is spawned from the prefab for the selected index and placed at the player
		// marker.
		currentCharacter = Instantiate (curPrefab) as GameObject;
		currentCharacter.transform.position = playerTransform.position;
		currentCharacter.transform.rotation = playerTransform.rotation;
		PlayerAnimation pAnim = currentCharacter.GetComponent<PlayerAnimation> ();
		if(pAnim) {
			pAnim.init();
			pAnim.run();
		}
		if(DragonAutoMove.dam_Instance) {
			GameObject resetDragon = DragonAutoMove.dam_Instance.gameObject;
			resetDragon.transform.position = dragonPoint.position;
			resetDragon.transform.rotation = dragonPoint.rotation;
			resetDragon.transform.localScale = dragonScale;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!Application.isPlaying) {
			base.Update ();
			// Finds the copy made by PreviewDragon through Unity's "(Clone)" name suffix; nothing
			// happens until one exists.
			GameObject findDragon = GameObject.Find(previewDragon.name + "(Clone)");
			if(!findDragon) return;
			findDragon.transform.position = dragonPoint.position;
			findDragon.transform.rotation = dragonPoint.rotation;
			return;
		}
		// Rotates rotateSpeed degrees about the local x axis per frame, not scaled by time.
		transform.Rotate (rotateSpeed, 0f, 0f);
	}

	void LateUpdate() {
	}

	void OnDestroy() {
		// Without a main camera, the inherited cleanup is skipped too.
		if(!Camera.main) return;
		base.OnDestroy ();
		CameraHorShake.getMyHorShake ().StopAllCoroutines ();
		Camera.main.transform.parent = null;
	}

	[ContextMenu("龙预览")]
	public void PreviewDragon() {
		Instantiate (previewDragon, playerTransform.position, playerTransform.rotation);
		CharacterConfig cConfig = FindObjectOfType(typeof(CharacterConfig)) as CharacterConfig;
		if(cConfig) cConfig.enabled = false;
	}
}
