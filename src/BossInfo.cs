/*
 * Per-boss settings: boss prefab, entrance, playing and exit platforms, the name prefix marking
 * its platforms, and whether random selection may pick it.
 */
using UnityEngine;
using System;

[Serializable]
public class BossInfo
{
	public Boss01_AI_Listener baListener_Prefab;
	
	public PlatformLink bossSceneEntrance;
	
	public PlatformLink bossScenePlayingPlatform;
	
	public PlatformLink bossSceneExit;
	
	public string platformMark = "V_";
	
	public bool bossOn = true;
}
