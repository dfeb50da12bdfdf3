/*
 * Waits for the player and its CameraPoint child, then puts this object at that pose. It builds a
 * plane through the player, spanned by the player's right and up, and casts a ray forward from the
 * camera. On a hit, it creates SonPoint where the ray meets the plane, under the same parent, and
 * records the camera's height above the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Camera003Listener : MonoBehaviour
{
	private Transform cameraPoint;
	
	private GameObject sonPoint;
	
	private Transform playerTransform;
	
	private float hitDistance;
	
	private Plane plane;
	
	private Vector3 localOffVec;
	
	/// <summary>
	/// Stays -1 when the ray misses the plane.
	/// </summary>
	private float baseHeight = -1;
	
	// Use this for initialization
	IEnumerator Start ()
	{
		while (!PlayerController.instance)
			yield return null;
		
		playerTransform = PlayerController.instance.transform;
		
		while (!playerTransform.Find ("CameraPoint"))
			yield return null;
		
		cameraPoint = playerTransform.Find ("CameraPoint");
		
		transform.position = cameraPoint.position;
		
		transform.rotation = cameraPoint.rotation;
		
		plane = new Plane (playerTransform.position, playerTransform.position + playerTransform.right, playerTransform.position + playerTransform.up);
		
		Ray ray = new Ray (transform.position, transform.forward);
		
		// Plane.Raycast returns false when the ray is parallel to the plane or points away from
		// it.
		if (plane.Raycast (ray, out hitDistance))
		{
			sonPoint = new GameObject ("SonPoint");
			
			sonPoint.transform.position = transform.position + transform.forward * this.hitDistance;
			
			sonPoint.transform.parent = this.transform.parent;
			
			baseHeight = this.transform.position.y - playerTransform.position.y;
		}
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
