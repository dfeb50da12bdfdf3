/*
 * A piece whose context menu stacks a fresh copy of itself onto its first exit.
 */
using UnityEngine;

public class SimpleLink : PlatformLink {

	// Use this for initialization
	void Start () {
	}
	
	void OnDestroy () {
		
	}

	[ContextMenu("拼接")]
	public void RepeatLink( ){
		SimpleLink targetLink = Instantiate(this) as SimpleLink;
		targetLink.Link(exits[0]);
	}
}
