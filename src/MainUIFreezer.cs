/*
 * Keeps a static instance, and on FreezeUI replays each child Animation's clip, forward from its
 * start when freezing or backward from its end when unfreezing.
 */
using UnityEngine;

public class MainUIFreezer : MonoBehaviour 
{
    public static MainUIFreezer instance;
	// Use this for initialization
	void Awake () 
    {
        instance = this;
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void FreezeUI(bool freeze)
    {
        Animation[] anis = GetComponentsInChildren<Animation>();
        for (int i = 0; i < anis.Length; i++)
        {
			anis[i].Stop();
            string clipName = anis[i].clip.name;
            // A speed of -1 with time set to the clip length plays the clip in reverse back to its
            // start.
            anis[i][clipName].speed = freeze ? 1 : -1;
            anis[i][clipName].time = freeze ? 0 : anis[i][clipName].length;
            anis[i].enabled = true;
            anis[i].Play();
        }
    }
}
