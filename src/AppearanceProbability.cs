/*
 * Turns a run distance into a spawn probability using two distance-keyed lists, both of which init
 * must set up first.
 */
using System;
using UnityEngine;

public class AppearanceProbability : MonoBehaviour {
	public DistanceValueList occurProbabilities;
	public DistanceValueList noOccurProbabilities;

	public void init()
	{
		occurProbabilities.init ();
		noOccurProbabilities.init ();
	}

	public float getProbability(float distance)
	{
		if (noOccurProbabilities.count() > 0) {
			float prob = noOccurProbabilities.getValue(distance);
			// A roll below the no-occur value vetoes the spawn, so a value of 0.3 returns zero
			// about three times in ten.
			if(UnityEngine.Random.value < prob)
			{
                return 0.0f;
			}
		}
		return occurProbabilities.getValue(distance);
	}
}
