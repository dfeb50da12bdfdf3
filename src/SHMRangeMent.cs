/*
 * Drives a shrinking back-and-forth motion or a pulsing scale on transforms through coroutines,
 * and keeps a singleton list of which transforms are registered. SMHRange and SMHScale register a
 * transform once, stop every coroutine on this component, and start one new coroutine, so only the
 * latest request animates. StartSMHEvent restarts every registered entry and drops entries whose
 * transform is destroyed. Each coroutine calls endSMH when it finishes, which removes its entry
 * along with any dead entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SHMRangeMent : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one returned.
	/// </summary>
	private static SHMRangeMent shmrMent;
	[HideInInspector]
	public List<shmInfo> shmInfoList = new List<shmInfo>();

	public static SHMRangeMent getMyRangeMent(){
		return shmrMent;
	}

	void Awake(){
		shmrMent = this;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void addSHMInfo(float maxRange,Transform shmTransform,float step,shmInfo.shmType sType){
		shmInfo shinfo = new shmInfo ();
		shinfo.maxRange = maxRange;
		shinfo.shmTransform = shmTransform;
		shinfo.step = step;
		shinfo.sType = sType;
		shmInfoList.Add (shinfo);
	}

	public void StartSMHEvent(){
		for(int i=0;i<shmInfoList.Count;i++){
			shmInfo shInfo = shmInfoList[i];
			// A destroyed transform tests false here. RemoveAt(i--) makes the loop re-check the
			// element that shifted into this slot.
			if(!shInfo.shmTransform){
				shmInfoList.RemoveAt(i--);
				continue;
			}
			switch(shInfo.sType){
			case shmInfo.shmType.Move:
				StartCoroutine(startRange(shInfo.maxRange,shInfo.shmTransform,shInfo.step));
				break;
			case shmInfo.shmType.Scale:
				StartCoroutine(startScale(shInfo.maxRange,shInfo.shmTransform,shInfo.step));
				break;
			}
		}
	}

	public void SMHRange(float maxRange,Transform shmTransform,float step){
		if(!isInUsing(shmTransform)){
			addSHMInfo(maxRange,shmTransform,step,shmInfo.shmType.Move);
		}
		// This stops the coroutines of every other transform too. Their entries stay listed until
		// StartSMHEvent restarts them or endSMH prunes them.
		StopAllCoroutines ();
		StartCoroutine(startRange (maxRange, shmTransform, step));
	}

	/// <summary>
	/// Each half-swing lerps toward balance plus or minus maxRange for 0.05 s of real time, then
	/// shrinks the amplitude by step and flips direction. With maxRange 1 and step 0.3 the swings
	/// reach +1, -0.7 and +0.4. The remaining 0.1 is not above 0.3, so the loop ends and the
	/// position snaps back. step must be positive for maxRange to fall.
	/// </summary>
	IEnumerator startRange(float maxRange,Transform shmTransform,float step){
		Vector3 balancePosition = shmTransform.localPosition;
		int moveDir = 1;
		while(maxRange>step){
			Vector3 targetPos = balancePosition+Vector3.up*maxRange*moveDir;
			float preTime = Time.realtimeSinceStartup;
			while(Time.realtimeSinceStartup-preTime<0.05f){
				if(shmTransform)
					shmTransform.localPosition = Vector3.Lerp(shmTransform.localPosition,targetPos,0.15f);
				yield return null;
			}
			maxRange-=step;
			moveDir*=-1;
			yield return null;
		}
		if(shmTransform){
			shmTransform.localPosition = balancePosition;
			endSMH(shmTransform);
		}
	}

	public void SMHScale(float maxRange,Transform shmTransform,float step){
		if(!isInUsing(shmTransform)){
			addSHMInfo(maxRange,shmTransform,step,shmInfo.shmType.Scale);
		}
		StopAllCoroutines ();
		StartCoroutine(startScale (maxRange, shmTransform, step));
	}
	
	/// <summary>
	/// Uses the same decay as startRange, but the target is the starting scale times 1 plus or
	/// minus maxRange, so maxRange is a fraction. A value of 0.2 makes the first swing reach 1.2
	/// times the original size.
	/// </summary>
	IEnumerator startScale(float maxRange,Transform shmTransform,float step){
		Vector3 balanceScale = shmTransform.localScale;
		int scaleDir = 1;
		while(maxRange>step){
			Vector3 targetScale = balanceScale*(1+scaleDir*maxRange);
			float preTime = Time.realtimeSinceStartup;
			while(Time.realtimeSinceStartup-preTime<0.05f){
				shmTransform.localScale = Vector3.Lerp(shmTransform.localScale,targetScale,0.15f);
				yield return null;
			}
			maxRange-=step;
			scaleDir*=-1;
			yield return null;
		}
		if(shmTransform){
			shmTransform.localScale = balanceScale;
			endSMH(shmTransform);
		}
	}

	/// <summary>
	/// Removes every entry for this transform and every entry whose transform was destroyed. The
	/// i-- re-checks the slot that shifted down.
	/// </summary>
	public void endSMH(Transform shmTransform){
		for(int i=0;i<shmInfoList.Count;i++){
			if(shmInfoList[i].shmTransform==shmTransform||!shmInfoList[i].shmTransform){
				shmInfoList.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Matches by reference. A null argument also matches entries whose transform was destroyed,
	/// because Unity's equality treats destroyed objects as null.
	/// </summary>
	public bool isInUsing(Transform transformInNeed){
		for(int i=0;i<shmInfoList.Count;i++){
			if(shmInfoList[i].shmTransform==transformInNeed)
				return true;
		}
		return false;
	}
}
