/*
 * Turns an enemy root to face the camera's horizontal direction each frame. Start lowers a ground
 * object with no parent by OffHeight and registers this transform as the child EnemyAnimation's
 * rootObject. RemoveEnemy's "randomRotOut" message therefore starts the coroutine here, which
 * spins deadTransform and slides the enemy toward a random point on the top edge of the screen
 * before destroying it.
 */
using UnityEngine;
using System.Collections;

public class RotateOut : MonoBehaviour {

	public Transform deadTransform;
	private Transform mainCamTransform;
    public bool onGround = true;

	// Use this for initialization
	void Start () {
		if(onGround && transform.parent==null)
			transform.position=transform.position-transform.up*ThreeLine_CoinPut.instance.OffHeight;
		EnemyAnimation eAnim=GetComponentInChildren<EnemyAnimation>();
		if(eAnim!=null){
			eAnim.rootObject=this.transform;
		}
		mainCamTransform=Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 forward = mainCamTransform.forward;
		// Flattening y keeps only the yaw, so the enemy never tilts with the camera pitch.
		forward.y = 0;
		transform.rotation = Quaternion.LookRotation(forward);
	}
 
	IEnumerator randomRotOut(){
		Rect rect=PlayingCameraAdjust.getMyCameraAdjust().getScreenRect();
		float screenX=Random.Range(rect.xMin,rect.xMax);
		float screenY=rect.yMax;
		
		float duration=ValidDatas.instance.enemyRotOutTime;
		float preTime=0;
		// The screen z keeps the camera depth, so ScreenToWorldPoint moves the enemy at a constant
		// distance from the camera.
		Vector3 screenPoint=Camera.main.WorldToScreenPoint(transform.position);
		while(preTime<duration)
		{
			deadTransform.Rotate(ValidDatas.instance.enemyRotate,0,0);
			// Blends from the already moved value with a growing factor, so the motion speeds up.
			// Example: x 100, target 300 at half the duration gives 200.
			screenPoint.x=Mathf.Lerp(screenPoint.x, screenX, preTime/duration);
			screenPoint.y=Mathf.Lerp(screenPoint.y, screenY, preTime/duration);
			
			transform.position=Camera.main.ScreenToWorldPoint(screenPoint);
			preTime+=Time.deltaTime;
			yield return null;
		}
		Destroy(gameObject);
	}
}
