/*
 * Starts this platform's water animation at the same clip time as the one on the link before it,
 * so the waves line up across joined platforms. It stops early when there is no previous link or
 * that link has no such component.
 */
using UnityEngine;

public class waterAnimationWave : MonoBehaviour {

	PlatformLink pLink;
	public Transform waterANI;
	waterAnimationWave waWave;

	public waterAnimationWave preWaWave {
		get {
			return waWave;
		}
	}

	// Use this for initialization
	void Start () {
		pLink = GetComponent<PlatformLink> ();
		PlatformLink preConnectLink = RelivePointGetter.preConnectLink (pLink);
		if (!preConnectLink)
						return;
		waWave = preConnectLink.GetComponent<waterAnimationWave> ();
		if (!waWave)
						return;
		animation [animation.clip.name].time = waWave.animation [waWave.animation.clip.name].time;
	}
}
