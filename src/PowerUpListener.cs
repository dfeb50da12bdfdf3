/*
 * Places at most one power-up on a piece: unless an AppearanceProbability already exists in the
 * scene, it visits the piece's guide points one per frame, picks a random entry and spawns it with
 * that entry's chance, then stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerUpListener : MonoBehaviour {
	public AppearanceProbability[] appearanceProbs;

	[HideInInspector]
	public float[] probablity;

	PlatformLink pLink;

	List<AppearanceProbability> appearanceProbList = new List<AppearanceProbability>();
	// Use this for initialization
	IEnumerator Start () {
		if( FindObjectOfType(typeof(AppearanceProbability)) ){
			yield break;
		}
		pLink = GetComponent<PlatformLink>();
		int index = 0;
		float[] xOffs = new float[3];
		xOffs[0] = 0;
		xOffs[1] = - PlayerControllerHelper.instance.MaxRange;
		xOffs[2] = PlayerControllerHelper.instance.MaxRange;
		while( index < pLink.walkGuidarPoints.Count ){
			int randomIndex = Random.Range(0,appearanceProbs.Length);
			AppearanceProbability appearanceProb = appearanceProbs[randomIndex];
			float distance = index * pLink.pointStep;
			float prob = Random.value;
			// probablity is matched by index with appearanceProbs, and a roll of Random.value
			// below it spawns.
			if( prob < probablity[randomIndex] ){
				appearanceProb = Instantiate( appearanceProb ) as AppearanceProbability;
				Vector3 position = pLink.walkGuidarPoints[index].position;
				// The spawned object's own y position is used as a distance forward along the
				// guide point.
				position += pLink.walkGuidarPoints[index].forward * appearanceProb.transform.position.y;
				appearanceProb.transform.position = position;
				appearanceProb.transform.rotation = pLink.walkGuidarPoints[index].rotation;
				appearanceProbList.Add(appearanceProb);
				// Stops after the first spawn, so points after it are never tried.
				yield break;
			}
			++ index;
			yield return null;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Spawned power-ups are destroyed along with this object.
	/// </summary>
	void OnDestroy(){
		for( int i = 0 ; i < appearanceProbList.Count ; ++ i ){
			if( appearanceProbList[i] ){
				DestroyImmediate(appearanceProbList[i].gameObject);
			}
		}
		appearanceProbList.Clear();
	}
}
