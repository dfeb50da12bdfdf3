/*
 * Each CreatePoint call casts a ray down from PointLayers[index]. If the ray hits an object tagged
 * water, the call clones that layer at the hit point and stores the clone, until maxCount points
 * exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class curvePointCreater : MonoBehaviour 
{
	List<GameObject> pointList = new List<GameObject>();
	public Transform[] PointLayers;
	int index;

	RaycastHit hit;

	public int maxCount = 5;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void CreatePoint()
	{
		if (pointList.Count < maxCount) 
		{
			// This keeps index inside the array; with an empty PointLayers, the modulo throws
			// DivideByZeroException.
			index %= PointLayers.Length;

			Ray ray = new Ray(PointLayers[index].position, Vector3.down);
			if(!Physics.Raycast(ray, out hit)) 
			{
				return;
			}

			if(hit.collider.gameObject.tag != "water") 
			{
				return;
			}

			// Instantiate on a Transform returns the clone's Transform, which is cast to reach its
			// GameObject, and the clone's forward points along the surface normal.
			GameObject go = (Instantiate(PointLayers[index], hit.point,Quaternion.LookRotation(hit.normal)) as Transform).gameObject;
			pointList.Add(go);
		}
	}
}
