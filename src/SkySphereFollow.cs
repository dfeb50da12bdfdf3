/*
 * Makes the sky trail the camera: once the camera has started, an anchor is parented to the main
 * camera at the sky's position, and each physics step the sky moves 15%, or 30% on iPhone, of the
 * way to it.
 */
using UnityEngine;

public class SkySphereFollow : MonoBehaviour {
	Transform cameraPointTransform;

	Transform skyTransform;
	public static SkySphereFollow instance;
	float key = 1;
	// Use this for initialization
	void Awake( ){
		instance = this;
	}
	void Start () {
		key = ( Application.platform == RuntimePlatform.IPhonePlayer ) ? 2 : 1;
		GameManager.instance.onPauseGame += OnGamePause;
		// The animation plays at one twentieth of normal speed.
		animation[animation.clip.name].speed = 0.05f;
	}
	
	void FixedUpdate () {
		if( !PlayerController.instance ){
			return ;
		}
		if( !CameraController.instance.isCameraStart ){
			return ;
		}
		if( !skyTransform ){
			GameObject skyObject = new GameObject("SkyObject");
			skyObject.transform.position = transform.position;
			skyObject.transform.parent = Camera.main.transform;
			skyTransform = skyObject.transform;
		}
		transform.position = Vector3.Lerp(transform.position,skyTransform.position,0.15f * key);
	}

	void OnGamePause( bool pause ){
		// Pausing disables the component, which stops FixedUpdate.
		enabled = !pause;
	}
}
