/*
 * Plays an intro camera sequence, then hands the camera over to gameplay. A "ready" clip plays on
 * the root object while the camera eases toward a point offDistance behind this transform along
 * its up axis. Once the game becomes active, a "go" clip plays and the player and chaser are
 * started after delay seconds. The final camera pose is then stored relative to the player and
 * passed to CameraController. The static restartPos/restartRot keep that pose across instances, so
 * a restart (delayCallMenu.canTypeStart) skips the ready phase and snaps the camera there.
 */
using UnityEngine;
using System.Collections;

public class CameraControllerHelper : MonoBehaviour
{
	
	
	
	public float delay = 1f;
	
	
	
	
	public AnimationClip readyClip;
	
	public AnimationClip goClip;
	
	public static CameraControllerHelper instance;
	public static bool canTypeStart = false;
	
	bool isPausing = false;
	
	public void OnPauseGame (bool pause)
	{
		
		isPausing = pause;
	}
	
	public float offDistance = 15f;
	
	void Awake ()
	{
		
		instance = this;
	}
	
	void OnDestroy ()
	{
		
		// Undoes the subscription made in Start, so the pause event does not keep calling into a
		// destroyed component.
		GameManager.instance.onPauseGame -= OnPauseGame;
	}
	
	
	
	public bool isPlaying
	{
		
		get
		{
			
			// Reports the root object's Animation, which plays both readyClip and goClip, rather
			// than an Animation on this object.
			return transform.root.animation.isPlaying;
		}
	}
	
	IEnumerator Start ()
	{
		
		audio.Stop ();
		
		GameManager.instance.onPauseGame += OnPauseGame;
		
		canTypeStart = false;
		
		
		CameraController cController = CameraController.instance;
		
		Animation rootAnim = transform.root.animation;
		
		
		
		rootAnim.clip = readyClip;
		
		// Restart path: the camera is placed at the pose saved by an earlier run and goes straight
		// to the go phase, without playing readyClip.
		if (delayCallMenu.canTypeStart) {
			
			cController.transform.position = restartPos;
			cController.transform.rotation = restartRot;
			
			StartCoroutine (this.canTypeStartProc (rootAnim, cController));
			
			yield break;
			
			
		}
		
		
		rootAnim.Play ();
		
		while (rootAnim.isPlaying) {
			
			
			// A fixed factor of 0.15 per frame moves the camera 15% of the remaining gap each
			// frame. A 10-unit gap becomes 8.5, then about 7.2, and so on, so how fast it settles
			// depends on frame rate.
			cController.transform.position = Vector3.Lerp (cController.transform.position, transform.position - offDistance * transform.up, 0.15f);
			cController.transform.rotation = Quaternion.Lerp (cController.transform.rotation, Quaternion.LookRotation (transform.up), 0.15f);
			
			
			yield return null;
		}
		// The pose reached at the end of the ready clip is kept for the restart path above.
		restartPos = cController.transform.position;
		
		restartRot = cController.transform.rotation;
		
		
		
		StartCoroutine (this.canTypeStartProc (rootAnim, cController));
		
		
		
		
	}
	
	/// <summary>
	/// Static, so the value outlives this component and is read by the next instance's Start.
	/// </summary>
	static Vector3 restartPos;
	
	static Quaternion restartRot;
	
	float breakTime;
	
	
	
	IEnumerator canTypeStartProc (Animation rootAnim, CameraController cController)
	{
		canTypeStart = true;
		
		while (!GameManager.instance.isGameActive()) {
			
			yield return null;
		}
		
		
		
		rootAnim.clip = goClip;
		
		rootAnim.Play ();
		
		AnimationCameraListener.instance.startCamera ();
		
		
		float preTime = Time.time;
		
		bool playerStart = false;
		
		float duration = rootAnim.clip.length;
		
		while (rootAnim.isPlaying) {
			
			
			// playerStart makes the start calls run once. With delay = 1, they fire on the first
			// frame more than one second after the go clip began.
			if (Time.time - preTime > delay && !playerStart) {
				
				playerStart = true;
				PlayerController.instance.startGame ();
				
				PlayerControllerHelper.instance.startGame ();
				
				if (ChaseController.instance != null) {
					ChaseController.instance.startGame ();
					
					audio.Play ();
				}
				
				
			}
			// The clip time is recorded each frame so that, if a pause stops the animation, it can
			// resume from that point.
			breakTime = rootAnim [rootAnim.clip.name].time;
			
			while (isPausing) {
				
				rootAnim.Stop ();
				yield return null;
				
				
			}
			
			// After a pause, Stop has rewound the clip, so the saved time is restored before
			// playing again.
			if (!rootAnim.isPlaying) {
				
				rootAnim [rootAnim.clip.name].time = breakTime;
				
				
				rootAnim.Play ();
			}
			
			// Clip progress from 0 to 1 is used as the blend factor. For example, 0.5 s into a 2 s
			// clip gives 0.25, so the camera is pulled harder toward its target as the clip ends.
			float lerpValue = rootAnim [rootAnim.clip.name].time / duration;
			
			
			cController.transform.position = Vector3.Lerp (cController.transform.position, transform.position - offDistance * transform.up, lerpValue);
			cController.transform.rotation = Quaternion.Lerp (cController.transform.rotation, Quaternion.LookRotation (transform.up), lerpValue);
			
			
			yield return null;
		}
		
		GameObject cameraPoint = new GameObject ("CameraPoint");
		
		cameraPoint.transform.position = cController.transform.position;
		cameraPoint.transform.rotation = cController.transform.rotation;
		
		
		
		MonoRecordListener mrListener = MonoRecordListener.getMyListener ();
		
		mrListener.Save (cameraPoint, "worldPoint", cameraPoint.transform.position.ToString ());
		mrListener.Save (cameraPoint, "worldAngles", cameraPoint.transform.rotation.ToString ());
		
		
		
		
		
		
		
		// Parenting to the player turns the recorded world pose into a local offset, which is
		// saved next.
		cameraPoint.transform.parent = PlayerController.instance.transform;
		
		
		mrListener.Save (cameraPoint, "localPosition", cameraPoint.transform.localPosition.ToString ());
		mrListener.Save (cameraPoint, "localEulerAngles", cameraPoint.transform.localEulerAngles.ToString ());
		
		cController.inGamePosition = cameraPoint.transform.localPosition;
		cController.inGameRotation = cameraPoint.transform.localEulerAngles;
		
		// Only the height/depth offset and the pitch are kept, so the in-game camera sits centred
		// behind the player without yaw or roll.
		cController.inGamePosition.x = 0;
		cController.inGameRotation.y = 0;
		cController.inGameRotation.z = 0;
		
		
		InputController.instance.startGame ();
		
		cController.startGame (false);
		
		
		
	}
	
	void Update ()
	{
	}
}
