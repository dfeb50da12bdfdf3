/*
 * A boss variant whose npcPoints are life empty child objects, and whose NPC list holds those
 * points themselves. A hit removes a random entry without triggering anything on it, and the start
 * of the AI begins the fish water wake.
 */
using UnityEngine;

using System;



public class Boss02_AI_Listener : Boss01_AI_Listener
{
	public static Boss02_AI_Listener bal_02_Instance;
	
	public int life = 3;
	
	public Transform gunPoint;
	
	// Use this for initialization
	void Awake ()
	{
		instance = this;
		
		bal_02_Instance = this;
		
		// One point per life, so clearing npcList, and so ending the fight, takes life hits.
		npcPoints = new Transform [life];
		
		for (int i = 0; i < npcPoints.Length; i++)
		{
			GameObject npcPointObject = new GameObject ("npcPoint");
			
			npcPointObject.transform.parent = this.transform;
			
			npcPoints [i] = npcPointObject.transform;
		}
		
		hdEvent += FishHit;
		
		nldEvent += FishNpcList;
		
		sadEvent += WaterWake;
	}
	
	public void FishHit ()
	{
		int radSampler = UnityEngine.Random.Range (0, npcList.Count);
		
		npcList.RemoveAt (radSampler);
	}
	
	public void FishNpcList (int index)
	{
		npcList.Add (npcPoints [index]);
	}
	
	public void WaterWake ()
	{
		ValidDatas.instance.startFishWaterWake ();
	}
}
