/*
 * Sums the player's horizontal travel each active frame, signed by facing, and passes the total to
 * the achievement list and DataManager. Start waits for PlayerController.instance, then adds one
 * to MissionManager's count for each achievement name already saved. In boss battles only the
 * reference position moves, so no distance accrues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RUNNNERACHIEVEMENTS : MonoBehaviour
{
	public runnerAchiveSetment[] raSetments;
	
	Vector3 prePos;
	float sumJurney;
	public float SumJurney
	{
		get
		{
			return sumJurney;
		}
	}
	PlayerController pController;
	
	public static RUNNNERACHIEVEMENTS instance;
	
	// Use this for initialization
	void Awake () 
    {
        instance = this;
	}
	
	// Use this for initialization
	IEnumerator Start () 
	{
		while(pController == null)
		{
			pController = PlayerController.instance;
			yield return null;
		}
		
		for(int i = 0;i < raSetments.Length;i ++)
		{
			runnerAchiveSetment rs = raSetments[i];
			if(PlayerPrefs.HasKey(rs.achieveName))
			{
                int count = MissionManager.instance.achieveMentCount;
                count++;
                MissionManager.instance.achieveMentCount = count;
			}
		}
        prePos = pController.transform.position;
	}
	
	public void reset()
	{
		sumJurney = 0;
	}
	
	Ray ray;
	RaycastHit hit;
	public bool colliderInsert(Collider other)
	{
		// The cast runs from the previous position along last frame's step, at least 1 long, to
		// test whether that step passed through other.
		float dis = ray.direction.magnitude;
		dis = dis < 1 ? 1 : dis;
		if(!Physics.Raycast(ray,out hit,dis))
		{
			return false;
		}
		return hit.collider == other;
	}
    private Bounds bounds;
	void Update ()
    {
		if(!pController)
        {
            return;
		}
		if(!GameManager.instance.isGameActive())
		{
			return;
		}
		if(BossModeExit.bossBattle)
		{
			prePos = pController.transform.position;
			return;
		}
		Vector3 pos = pController.transform.position;
			
		Vector3 increment = pos - prePos;
		
		ray = new Ray(prePos,increment);
		
		increment.y = 0;
		float jurney = increment.magnitude;
		
	    float forwardDot = Vector3.Dot(pController.transform.forward,increment);
		// Moving against the facing direction subtracts, so stepping 0.5 backwards removes 0.5,
		// and the total is clamped at zero.
		if(forwardDot < 0)
		{
			jurney *= -1;
		}
		sumJurney += jurney;
		
        if(sumJurney < 0)
        {
            sumJurney = 0;
        }
		// Checked from last to first, stopping at the first that reports a new achievement.
		for(int i = raSetments.Length - 1; i >= 0; i--)
		{
			if(raSetments[i].Achieve(sumJurney)) break;
		}
		DataManager.instance.updateDistance(sumJurney);
        
		prePos = pos;
	}
}
