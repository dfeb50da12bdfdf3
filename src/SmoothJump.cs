/*
 * Moves the object's y along the parabola y = v·t − ½·g·t² above its starting height in a
 * coroutine. needWait blocks a new jump until the current one ends or Stop is called. The three
 * variants end, respectively, on elapsed time, on reaching a minimum height, or on a downward
 * raycast finding ground below the collider. Clearing drop freezes the jump clock, so the object
 * holds its height.
 */
using System.Collections;
using UnityEngine;

public class SmoothJump : MonoBehaviour {
	private bool needWait;
	[HideInInspector]
	public bool drop=true;
	private RaycastHit hit = new RaycastHit();

	public bool isJumping{
		get{
			return needWait;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void Jump(float time,float gravity){
		if(needWait)
			return;
		needWait = true;
		StartCoroutine (SmoothJumpRator (time,gravity));
	}

	public void Jump(float timeMaxHeight,float gravity,float heightMin){
		if(needWait)
			return;
		needWait = true;
		StartCoroutine (SmoothJumpRator (timeMaxHeight, gravity,heightMin));
	}

	public void Jump(float timeMaxHeight,float gravity,string layerName){
		if(needWait)
			return;
		needWait = true;
		StartCoroutine (SmoothJumpRator (timeMaxHeight, gravity, layerName));
	}

	private IEnumerator SmoothJumpRator(float time,float gravity){
		// An initial speed of g·time/2 brings the parabola back to the base height exactly at
		// time. For example, time 1 and gravity 10 give speed 5 and a peak of 1.25 at t = 0.5.
		float currentSpeed = gravity * time/2;
		float baseHeight = transform.position.y;
		float preTime = Time.time;
		float currentTime = Time.time;
		while(currentTime-preTime<time){	
			Vector3 position = transform.position;
			float t0 = currentTime - preTime;
			if(drop){
				position.y = currentSpeed*t0-0.5f*gravity*t0*t0+baseHeight;
				currentTime += Time.deltaTime;
			}
			// Clamps the height so the object never sinks below where it started.
			position.y = position.y<baseHeight?baseHeight:position.y;
			transform.position = position;
			yield return null;
		}
		Vector3 targetPosition = transform.position;
		targetPosition.y = baseHeight;
		transform.position = targetPosition;
		needWait = false;
	}

	private IEnumerator SmoothJumpRator(float timeMaxHeight,float gravity,float heightMin){
		// A speed of g·timeMaxHeight puts the peak at timeMaxHeight. If the start is not above
		// heightMin, the loop does not run at all.
		float currentSpeed = gravity * timeMaxHeight;
		float baseHeight = transform.position.y;
		float preTime = Time.time;
		float currentTime = Time.time;
		while(transform.position.y>heightMin){	
			Vector3 position = transform.position;
			float t0 = currentTime - preTime;
			if(drop){
				position.y = currentSpeed*t0-0.5f*gravity*t0*t0+baseHeight;
				currentTime += Time.deltaTime;
			}
			position.y = position.y<heightMin?heightMin:position.y;
			transform.position = position;
			yield return null;
		}
		needWait = false;
	}

	private IEnumerator SmoothJumpRator(float timeMaxHeight,float gravity,string layerName){
		float currentSpeed = gravity * timeMaxHeight;
		float baseHeight = transform.position.y;
		float preTime = Time.time;
		float currentTime = Time.time;
		// Runs at least until the peak time, then keeps falling while the collider's bottom is
		// above the ground hit or nothing is hit. There is no floor clamp in this variant.
		while(continueJump(layerName) || currentTime-preTime<timeMaxHeight ){	
			Vector3 position = transform.position;
			float t0 = currentTime - preTime;
			if(drop){
				position.y = currentSpeed*t0-0.5f*gravity*t0*t0+baseHeight;
				currentTime += Time.deltaTime;
			}
			transform.position = position;
			yield return null;
		}
		needWait = false;
	}

	/// <summary>
	/// Casts from the collider centre straight down against the named layer only. Returns true
	/// while nothing is hit or while the collider's lowest point is still above the hit point.
	/// </summary>
	public bool continueJump(string layerName){
		Ray ray = new Ray (collider.bounds.center, Vector3.down);
		if (!Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer (layerName))) {
			return true;
		}
		return collider.bounds.min.y > hit.point.y;
	}

	/// <summary>
	/// Cancels any jump and allows a new one. The object stays where it is rather than returning to
	/// its base height.
	/// </summary>
	public void Stop(){
		StopAllCoroutines ();
		needWait = false;
	}
}
