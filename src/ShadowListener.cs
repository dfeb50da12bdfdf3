/*
 * Places a shadow under the player: each frame a ray from the collider centre along the player's
 * negative up, limited to the Protect layer, sets the shadow's position and facing, and its scale
 * shrinks with height.
 */
using UnityEngine;
using System.Collections;

public class ShadowListener : MonoBehaviour {
	public static ShadowListener instance;
	float baseHeight = 0;

	RaycastHit hit;

	Vector3 baseScale = Vector3.zero;

	private PlayerControllerHelper pcHelper{
		get{
			return PlayerControllerHelper.instance;
		}
	}

	void Awake( ){
		instance = this;
	}
	// Use this for initialization
	IEnumerator Start () {
		while( !pcHelper ){
			yield return null;
		}
		// Until this runs, baseScale stays zero and Update keeps the shadow hidden.
		baseHeight = Mathf.Abs((pcHelper.collider.bounds.center - pcHelper.transform.position).y);
		baseScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		if( !pcHelper ){
			renderer.enabled = false;
			return ;
		}
		if( baseScale == Vector3.zero ){
			renderer.enabled = false;
			return ;
		}
		Ray ray = new Ray(pcHelper.collider.bounds.center,-pcHelper.transform.up);
		if( !Physics.Raycast(ray,out hit,float.PositiveInfinity,1<<LayerMask.NameToLayer("Protect")) ){
			renderer.enabled = false;
			return ;
		}
		renderer.enabled = true;
		transform.position = hit.point;
		if( !pcHelper.IsJumping ){
			// When the player is not jumping, the shadow is raised by moveOffHeight.
			transform.position += Vector3.up * pcHelper.moveOffHeight;
		}
		transform.rotation = Quaternion.LookRotation(hit.normal);

		float deltaHeight = Mathf.Abs((pcHelper.collider.bounds.center - transform.position).y);
		// For example, baseHeight 1 with the centre 4 above the hit gives scale 0.25; anything
		// closer than baseHeight clamps to full size.
		float percent = baseHeight / deltaHeight;
		percent = Mathf.Clamp(percent,0,1);
		transform.localScale = baseScale * percent;
	}
}
