/*
 * Decides which platform follows a given one while boss mode is on. getTargetLink returns null for
 * exception names. In boss mode it picks boss info, returns the entrance once, then returns the
 * playing platform and spawns the boss the first time no boss exists. After exitBossMode it
 * returns the exit platform once and clears the selection. lateLayBAPrefab binds the spawned boss
 * to the next added link and shows a menu once the fight has ended.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BossListener : MonoBehaviour
{
	private Boss01_AI_Listener thisBAListener;
	
	public int pointId;
	
	public BossInfo[] bInfos;
	
	public static BossListener instance;
	
	private bool bossMode;
	
	private bool bossEntered;
	
	private BossInfo currentBossInfo;
	
	public string[] platformExceptions = new string[]{"_ED", "WATERROAD"};
	
	void Awake ()
	{
		instance = this;
	}
	
	public void enterBossMode ()
	{
		bossMode = true;
	}
	
	/// <summary>
	/// Picks the first entry whose mark matches exactly; if none matches, the current selection is
	/// kept.
	/// </summary>
	public void enterBossMode (string mark)
	{
		bossMode = true;
	
		for (int i = 0; i < this.bInfos.Length; i++)
		{
			if (this.bInfos [i].platformMark == mark)
			{
				this.currentBossInfo = this.bInfos [i];
				
				break;
			}
		}
	}
	
	public void exitBossMode ()
	{
		bossMode = false;
	}
	
	public PlatformLink getTargetLink (PlatformLink sourceLink = null)
	{
		// Source links whose names contain any exception string never get a boss platform.
		for (int i = 0; i < platformExceptions.Length; i++)
			if (sourceLink.name.Contains (platformExceptions [i]))
				return null;
		
		if (bossMode)
		{
			if (currentBossInfo == null)
			{
				#region	取得附属boss信息
				
				int radSampler = UnityEngine.Random.Range (0, bInfos.Length);
				
				currentBossInfo = bInfos [radSampler];
				
				// Rerolls until an entry with bossOn is drawn.
				while (!currentBossInfo.bossOn)
				{
					radSampler = UnityEngine.Random.Range (0, bInfos.Length);
					
					currentBossInfo = bInfos [radSampler];
				}
				
				//firestPoint里自带boss标记
				if (sourceLink)
				{
					for (int i = 0; i < this.bInfos.Length; i++)
					{
						if (sourceLink.name.StartsWith (this.bInfos [i].platformMark))
						{
							this.currentBossInfo = this.bInfos [i];
							
							break;
						}
					}
				}
				
				#endregion
			}
			
			// True when the source is not one of this boss's platforms; the entrance is returned
			// only the first time.
			bool boss_notIn = !sourceLink || !sourceLink.name.StartsWith (currentBossInfo.platformMark);
			
			if (!bossEntered && boss_notIn)
			{
				bossEntered = true;
				
				return currentBossInfo.bossSceneEntrance;
			}
			
			if (!this.thisBAListener)
			{
				if (sourceLink.teamNameList.Count != 0)
				{
					// Strips leading queued names that carry this boss's prefix.
					while (sourceLink.teamNameList.Count != 0 && sourceLink.teamNameList [0].StartsWith (currentBossInfo.platformMark))
						sourceLink.teamNameList.RemoveAt (0);
				}
				
				bossEntered = true;
				
				// Passes the current link count so the coroutine can detect when the returned
				// platform has been added.
				StartCoroutine (lateLayBAPrefab (PlatformLink.linkList.Count));
			}
			
			return currentBossInfo.bossScenePlayingPlatform;
		}
		else
		{
			if (bossEntered)
			{
				bossEntered = false;
				
				PlatformLink retLink = currentBossInfo.bossSceneExit;
				
				this.currentBossInfo = null;
				
				return retLink;
			}
		}
		
		return null;
	}
	
	IEnumerator lateLayBAPrefab (int count)
	{
		this.thisBAListener = Instantiate (currentBossInfo.baListener_Prefab) as Boss01_AI_Listener;
		
		GameObject target = this.thisBAListener.gameObject;
		
		target.SetActive (false);
		
		while (PlatformLink.linkList.Count == count)
			yield return null;
		
		target.SetActive (true);
		
		// The newest link is taken as the platform the boss walks on.
		PlatformLink plink = PlatformLink.linkList [PlatformLink.linkList.Count - 1];
		
		this.thisBAListener.bindPlatform (plink, this.pointId);
		
		// bossEntered is cleared by the first getTargetLink call after exitBossMode.
		while (bossEntered)
			yield return null;
		
		PauseButton_Listener.instance.CallMenuIn ("Boss_BeatOut", 0);
	}
}
