/*
 * A distance milestone: Achieve returns true the first time the journey reaches jurneyInneed,
 * adding UnlockItem to the coin unlock list and saving its name in PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class runnerAchiveSetment
{
	public float jurneyInneed;
	public string achieveName;
	public GameObject UnlockItem;
	
    bool achieved;
	
	public bool Achieve (float jurney)
    {
        int count = MissionManager.instance.achieveMentCount;

        // Every path that passes this check sets achieved, so later calls return false and the
        // unlock is added once per instance.
        if (jurney < jurneyInneed || achieved)
		{
			return false;
		}
        if (UnlockItem != null)
        {
            CoinCreater.unlockCoinList.Add(UnlockItem);
        }

		string preAchieveName = PlayerPrefs.GetString(achieveName);
		if(achieveName != preAchieveName)//没有
		{
			PlayerPrefs.SetString(achieveName,achieveName);
		}
		else if(achieveName == preAchieveName)//有了
		{
			achieved = true;
		}
        if (!achieved)
        {
            achieved = true;
        }
		
        return true;
	}
}
