/*
 * Loads every GameObject under a Resources folder in Awake and finds platform links by name.
 * getFirstLink takes the name from the front of teamList and removes it, while getTargetLink looks
 * up a given name without changing anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamManager : MonoBehaviour {
	
	GameObject[] linkObjects;
	public static TeamManager instance;
	public string folderName = "STONEROAD_TEAM/";
	[HideInInspector]
	public List<string> teamList = new List<string>();

	void Awake() {
		instance = this;
		linkObjects = Resources.LoadAll<GameObject> (folderName);
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public PlatformLink getFirstLink(PlatformLink defaultLink = null) {
		// An empty list returns the default, which is null when omitted.
		if(teamList.Count == 0) {
			return defaultLink;
		}
		GameObject linkObject = null;
		for(int i = 0; i < linkObjects.Length; i ++) {
			// Names are trimmed before comparing, and the first match wins.
			if(linkObjects[i].name == teamList[0].Trim()) {
				linkObject = linkObjects[i];
				break;
			}
		}
		teamList.RemoveAt (0);
		return linkObject.GetComponent<PlatformLink> ();
	}

	public PlatformLink getTargetLink(string linkName) {
		for(int i = 0; i < linkObjects.Length; i ++) {
			// Returns null when no loaded object has the trimmed name.
			if(linkObjects[i].name == linkName.Trim()) {
				return linkObjects[i].GetComponent<PlatformLink>();
			}
		}
		return null;
	}
}
