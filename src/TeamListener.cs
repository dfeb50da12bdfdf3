/*
 * Acts as a platform link that chains a group of platforms after itself. Awake makes a flipped
 * exit point under this object. Start records the previous link, registers this one, and builds a
 * list of platform names, which the lines of teamAsset replace when it is set. The first name is
 * spawned, linked to the exit and handed the remaining names. Once the player stands on it,
 * ClearTargetLinkRoutine is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamListener : PlatformLink {

	GameObject walkPoint;
	public static TeamListener instance;
	public TextAsset teamAsset;

	void Awake() {
		instance = this;
		walkPoint = new GameObject("WalkPoint");
		walkPoint.transform.parent = transform;
		walkPoint.transform.localPosition = Vector3.zero;
		walkPoint.transform.localEulerAngles = new Vector3(0, 0, 180);
		walkGuidarPoints.Add (transform);
		entrance = transform;
		exits = new Transform[1]{walkPoint.transform};
	}

	[HideInInspector]
	public PlatformLink teamPreLink;
	public float attachDistance = 200f;
	public static List<TeamListener> teamListenerList = new List<TeamListener>();
	System.Collections.IEnumerator Start () {
		// The last entry is read before this link adds itself, so it is the link placed just
		// before.
		teamPreLink = pLinkList [pLinkList.Count - 1];
		teamListenerList.Add (this);
		pLinkList.Add (this);
		LevelTeamManager ltManager = LevelTeamManager.instance;
		ltManager.Init ();
		List<string> lt_Group_List = ltManager.platNameList;
		// This object's own name, without the clone suffix, is added to the end of the group list.
		lt_Group_List.Add (name.Replace ("(Clone)", string.Empty));
		string[] teamContents = lt_Group_List.ToArray ();
		if(teamAsset) {
			// Each line of the asset is one name; getTargetLink trims the name, so a trailing '\r'
			// still matches.
			teamContents = teamAsset.text.Split ('\n');
		}
		PlatformLink targetLink = TeamManager.instance.getTargetLink (teamContents[0]);
		if (!targetLink)
						yield break;
		targetLink = Instantiate (targetLink) as PlatformLink;
		targetLink.teamNameList.AddRange (teamContents);
		// The spawned link keeps all the names except the one it was built from.
		targetLink.teamNameList.RemoveAt (0);
		targetLink.Link (exits[0]);
		exitLinks = new PlatformLink[1];
		exitLinks[0] = targetLink;
		// Polls each frame until the player's current platform is the spawned link.
		while (PlayerControllerHelper.instance.CurrentPlatform != targetLink) {
			yield return null;
		}
		ClearTargetLinkRoutine (this, targetLink);
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnDestroy() {
		teamListenerList.Remove (this);
	}
}
