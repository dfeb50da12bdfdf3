/*
 * Raycasts down from the player each frame to find the InfiniteObject beneath, and on reaching a
 * new one moves a RELIVEPOINT marker there; Relive returns the player to it. Update idles until
 * Start finds PlayerController.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RELIVEPOINTLISTENER : MonoBehaviour
{
	InfiniteObject ifObject;
	PlayerController pController;
	RaycastHit hit;
    public static RELIVEPOINTLISTENER instance;
	// Use this for initialization
	void Awake () 
    {
        instance = this;
	}
	
	IEnumerator Start ()
	{
		while (!PlayerController.instance)
		{
			yield return null;
		}
		pController = PlayerController.instance;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(!pController)
        {
            return;
        }
        Transform playerTrans = pController.transform;
		Ray ray = new Ray(playerTrans.position,Vector3.down);
		if(!Physics.Raycast(ray,out hit))
		{
			return;
		}
        InfiniteObject tempObj = hit.collider.GetComponent<InfiniteObject>();
		// Only a change of object moves the marker, and hits without an InfiniteObject are
		// ignored.
		if(tempObj == null || ifObject == tempObj)
		{
			return;
		}
		if(ifObject)
		{
		    // Leaving an object that holds a TurnTrigger clears the shared TurnTrigger.tTrigger.
		    TurnTrigger tt = ifObject.GetComponentInChildren<TurnTrigger>();
			if(tt)
			{
				TurnTrigger.tTrigger = null;
			}
		}
        ifObject = tempObj;
		GameObject RELIVEPOINT = GameObject.Find("RELIVEPOINT");
		if(!RELIVEPOINT)
		{
			RELIVEPOINT = new GameObject("RELIVEPOINT");
		}
		RELIVEPOINT.transform.position = playerTrans.position;
		// Parenting keeps the marker moving with its object and lets Relive find it by child name.
		RELIVEPOINT.transform.parent = ifObject.transform;
	}
	
	public void Relive()
	{
		if(!ifObject)
		{
			return;
		}
		Transform t = ifObject.transform.Find("RELIVEPOINT");
		if(!t)
		{
			return;
		}
		
		pController.transform.position = t.position;
	}
}
