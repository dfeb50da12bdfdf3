/*
 * Keeps one random routine variant: while more than one entry remains, a random entry's display
 * objects are destroyed, one per frame, and the entry is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class routineInfo{
	public GameObject[] routineDisplays;
}

public class Routine_Random : MonoBehaviour {
	public List<routineInfo> rInfoList = new List<routineInfo>();

	// Use this for initialization
	IEnumerator Start () {
		// An empty list or a single entry is left untouched.
		while( rInfoList.Count > 1 ){
			int index = Random.Range(0,rInfoList.Count);
			for( int j = 0 ; j < rInfoList[index].routineDisplays.Length ; ++ j ){
				Destroy(rInfoList[index].routineDisplays[j]);
				yield return null;
			}
			rInfoList.RemoveAt(index);
			yield return null;
		}
	}
}
