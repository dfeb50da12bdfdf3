/*
 * Moves this camera from a fixed camera point toward a drop target on the player while the root
 * object's animation clip plays. Start records this transform's position and angle offsets from
 * cameraPoint, caches the root Animation and CharacterConfig, and subscribes to the game's pause
 * event, which OnDestroy removes. After startCamera, a coroutine waits until the target is ahead
 * of the camera point. It then blends position, rotation and field of view each frame by the
 * clip's remaining progress, and holds while paused.
 */
using UnityEngine;
using System.Collections;

public class AnimationCameraListener : MonoBehaviour
{
	public Transform cameraPoint;
	
	private Vector3 offVec;
	
	private Vector3 offAngles;
	
	public static AnimationCameraListener instance;
	
	void Awake ()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		rootAnim = this.transform.root.animation;
		
		// Kept for the whole follow and added back every frame, so this transform keeps its
		// placement relative to the interpolated point.
		offVec = this.transform.position - cameraPoint.position;
		
		offAngles = this.transform.eulerAngles - cameraPoint.eulerAngles;
		
		cConfig = CharacterConfig.instance;
		
		GameManager.instance.onPauseGame += OnGamePause;
	}
	
	void OnDestroy ()
	{
		GameManager.instance.onPauseGame -= OnGamePause;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private Animation rootAnim;
	
	CharacterConfig cConfig;
	
	bool paused;
	
	float breakTime;
	
	public void OnGamePause (bool pause)
	{
		paused = pause;
	}
	
	public void startCamera ()
	{
		StartCoroutine (animCameraFollow ());
	}
	
	IEnumerator animCameraFollow ()
	{
		Transform playerTransform = PlayerController.instance.transform;
		
		float duration = rootAnim.clip.length;
		
		Transform cameraDropTarget = playerTransform.Find ("CAMERA001");
		
		Vector3 dotVec = cameraDropTarget.position - cameraPoint.position;
		dotVec.y = 0;
		
		// Waits frame by frame while the target lies behind the camera point along world Z,
		// meaning its dot product with forward is negative.
		while (Vector3.Dot (dotVec, Vector3.forward) < 0)
		{
			dotVec = cameraDropTarget.position - cameraPoint.position;
			
			yield return null;
		}
		
		// Progress is measured from this clip time, so lerpValue starts at 0 and reaches 1 at clip
		// end. For example, with length 4, preAnimTime 1 and current time 2.5, the value is 1.5 /
		// 3 = 0.5.
		float preAnimTime = rootAnim [rootAnim.clip.name].time;
		
		while (rootAnim.isPlaying)
		{
			// The coroutine only waits here; the animation itself is not stopped.
			while (paused)
				yield return null;
			
			float lerpValue = (rootAnim [rootAnim.clip.name].time - preAnimTime) / (duration - preAnimTime);
			
			// Blends from the current field of view rather than a fixed start, so the change grows
			// faster as lerpValue rises.
			Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, cConfig.cpConfigs [0].defaultFieldOfView, lerpValue);
			
			transform.position = Vector3.Lerp (cameraPoint.position, cameraDropTarget.position, lerpValue) + offVec +  ValidDatas.instance.cameraPositionLift * lerpValue;
			
			transform.eulerAngles = Quaternion.Lerp (cameraPoint.rotation, cameraDropTarget.rotation, lerpValue).eulerAngles + offAngles + ValidDatas.instance.cameraAngleLift * lerpValue;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Editor context-menu helper: creates a child point at the recorded world position and angles.
	/// </summary>
	[ContextMenu ("创建摄像机降落点位置")]
	public void CreateCameraDropPoint ()
	{
		GameObject point = new GameObject ("CameraPoint");
		
		MonoRecordListener monoRecord = MonoRecordListener.getMyListener ();
		
		point.transform.position = monoRecord.getVector (point, "worldPoint");
		
		point.transform.eulerAngles = monoRecord.getVector (point, "worldAngles");
		
		point.transform.parent = this.transform;
	}
}
