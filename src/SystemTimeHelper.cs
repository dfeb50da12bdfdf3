/*
 * Stores the local system time in preTime when the component starts.
 */
using UnityEngine;
using System;

public class SystemTimeHelper : MonoBehaviour {

	private DateTime preTime;
	// Use this for initialization
	void Start () {
		preTime = DateTime.Now;
	}
	
	void FixedUpdate () {

	}

	public void OnPauseGame(bool pause)
	{
		if (!pause)
		{
		}
	}
}
