/*
 * By chance probabity, spawns one random opGetters prefab at this platform's middle walk guide
 * point, binds any obstaclePointGetter inside it to the platform and parents it there. preView
 * performs the placement.
 */
using UnityEngine;

public class ObstacleCaller : MonoBehaviour
{
	public bool opposite;
	[Range(0f, 1f)]
	public float probabity = .5f;
	public GameObject[] opGetters;
	private PlatformLink pLink;
	
	private GameObject targetObject;

	// Use this for initialization
	void Start ()
	{
		// A value of 0 still spawns on the rare draw of exactly 0, and a value of 1 always spawns.
		if (Random.value > probabity)
			return;

		int index = Random.Range (0, opGetters.Length);
		preView (index);
		obstaclePointGetter pointGetter = targetObject.GetComponentInChildren <obstaclePointGetter> ();
		if (pointGetter)
			pointGetter.bindPlatform (pLink);
		targetObject.transform.parent = pLink.transform;
	}

	public void preView (int index)
	{
		pLink = GetComponent<PlatformLink> ();
		Transform middlePointTF = pLink.walkGuidarPoints [pLink.walkGuidarPoints.Count / 2];
		// The object faces the guide point's forward with its up flipped; opposite then mirrors it
		// on x.
		Quaternion quat = Quaternion.LookRotation (middlePointTF.forward, -middlePointTF.up);
		targetObject = Instantiate (opGetters [index], middlePointTF.position, quat) as GameObject;
		if(opposite)
		{
			Vector3 scale = targetObject.transform.localScale;
			scale.x *= -1f;
			targetObject.transform.localScale = scale;
		}
	}
}
