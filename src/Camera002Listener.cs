/*
 * Moves this camera between its start pose and a named sibling point under the same parent. Start
 * records the local pose as home. Lerp snaps to the named point and eases back home; DropLerp
 * eases from where it is to the named point. Both blend the field of view between the value looked
 * up for this object's name and the one for the point. needWait blocks a new transition while one
 * runs.
 */
using UnityEngine;
using System.Collections;

public class Camera002Listener : MonoBehaviour
{
	public static Camera002Listener instance;
	
	protected Vector3 startLocalPosition;
	
	protected Quaternion startLocalRotation;
	
	protected bool needWait;
	
	public bool NeedWait {
		get { return needWait; }
	}
	
	void Awake ()
	{
		instance = this;
	}
	
	// Use this for initialization
	protected void Start ()
	{
		startLocalPosition = transform.localPosition;
		
		startLocalRotation = transform.localRotation;
	}
	
	public void Lerp (float transitionTime, string pointName)
	{
		// While a transition runs, further calls are dropped, not queued.
		if (needWait)
			return;
		
		needWait = true;
		
		StartCoroutine (LerpProc (transitionTime, pointName));
	}
	
	IEnumerator LerpProc (float transitionTime, string pointName)
	{
		Transform cameraPoint = transform.parent.Find (pointName);
		
		// Snaps to the named pose first, so the loop below returns from it to home.
		transform.localPosition = cameraPoint.localPosition;
		transform.localRotation = cameraPoint.localRotation;
		
		float currentTime = 0;
		
		// Field of view is looked up by this object's name for home and by pointName for the
		// point, with 60 passed as the second argument.
		float targetFieldOfView = CharacterConfig.instance.getFieldOfView (name, 60);
		float currentFieldOfView = CharacterConfig.instance.getFieldOfView (pointName, 60);
		
		while (currentTime < transitionTime)
		{
			// Lerps from the moving current pose with a growing factor, so it eases toward the start
			// pose, which is set exactly after the loop.
			transform.localPosition = Vector3.Slerp (transform.localPosition, startLocalPosition, currentTime / transitionTime);
			
			transform.localRotation = Quaternion.Slerp (transform.localRotation, startLocalRotation, currentTime / transitionTime);
			
			// Unlike the pose, the field of view uses fixed endpoints, so it changes linearly.
			// Halfway through a 0.5 s transition it sits at the midpoint.
			Camera.main.fieldOfView = Mathf.Lerp (currentFieldOfView, targetFieldOfView, currentTime / transitionTime);
			
			currentTime += Time.deltaTime;
			
			yield return null;
		}
		
		// The loop ends before the factor reaches 1, so the end state is set exactly here.
		transform.localPosition = startLocalPosition;
		transform.localRotation = startLocalRotation;
		Camera.main.fieldOfView = targetFieldOfView;
		
		needWait = false;
	}
	
	public void DropLerp (float transitionTime, string pointName)
	{
		if (needWait)
			return;
		
		needWait = true;
		
		StartCoroutine (DropLerpProc (transitionTime, pointName));
	}
	
	IEnumerator DropLerpProc (float transitionTime, string pointName)
	{
		Transform cameraPoint = transform.parent.Find (pointName);
		
		float currentTime = 0;
		
		float targetFieldOfView = CharacterConfig.instance.getFieldOfView (pointName, 60);
		float currentFieldOfView = CharacterConfig.instance.getFieldOfView (name, 60);
		
		while (currentTime < transitionTime)
		{
			// Same easing as LerpProc, but toward the named point; the field of view runs from
			// this object's value to the point's.
			transform.localPosition = Vector3.Slerp (transform.localPosition, cameraPoint.localPosition, currentTime / transitionTime);
			
			transform.localRotation = Quaternion.Slerp (transform.localRotation, cameraPoint.localRotation, currentTime / transitionTime);
			
			Camera.main.fieldOfView = Mathf.Lerp (currentFieldOfView, targetFieldOfView, currentTime / transitionTime);
			
			currentTime += Time.deltaTime;
			
			yield return null;
		}
		
		transform.localPosition = cameraPoint.localPosition;
		transform.localRotation = cameraPoint.localRotation;
		Camera.main.fieldOfView = targetFieldOfView;
		
		// Releases the guard so Lerp or DropLerp can run again.
		needWait = false;
	}
}
