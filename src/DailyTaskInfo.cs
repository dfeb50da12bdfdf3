/*
 * Holds per-task award state for the daily task system. Each taskInfo passes its calls on to its
 * awards by index. Each award keeps an in-memory achieved flag, set by polling
 * DM_Listener.reachAchive. A PlayerPrefs key marks an award as claimed; it is built from
 * "Achieve", the task's enum value, an underscore and the index, so a task with value 3 and index
 * 2 uses "Achieve3_2".
 */
using UnityEngine;

[System.Serializable]
public class taskInfo
{
    public DailyTask dt;

    public task_awardInfo[] aInfos;


    public void Achieve(DM_Listener dListener)
    {
        for (int i = 0; i < aInfos.Length; i++)
        {
            aInfos[i].Achieve(dListener, dt, i);
        }
    }

    public void deleteDailyAchieve()
    {
        for (int i = 0; i < aInfos.Length; i++)
        {
            // Removes only the claim marks; the in-memory flags change on the next loadAchieved.
            PlayerPrefs.DeleteKey("Achieve" + (int)dt + "_" + i);
        }
    }

    public void loadAchieved()
    {
        for (int i = 0; i < aInfos.Length; i++)
        {
            aInfos[i].loadAchieved(dt, i);
        }
    }

    public void AchieveTip(UISprite tipSprite, int taskIndex, GameObject g_Instance)
    {
        aInfos[taskIndex].AchieveTip(tipSprite, taskIndex, dt, g_Instance);
    }

    public void acceptAward(int taskIndex)
    {
        aInfos[taskIndex].acceptAward(taskIndex,dt);
    }
}

[System.Serializable]
public class task_awardInfo
{
    public int coinAward;

    bool achieved;

    public string discription;

    public void Achieve(DM_Listener dListener , DailyTask dt, int taskIndex)
    {
        // Once true the flag stays set, so a condition met once still counts if the statistic
        // later drops.
        if (achieved) return;
        achieved = dListener.reachAchive(dt,taskIndex);
    }

    public void loadAchieved(DailyTask dt, int taskIndex)
    {
        // Only the key's presence matters; acceptAward writes 1, but the value is never read.
        achieved = PlayerPrefs.HasKey("Achieve" + (int)dt + "_" + taskIndex);
    }

    public void AchieveTip(UISprite tipSprite, int taskIndex, DailyTask dt, GameObject g_Instance)
    {
        // There are three states: hidden when not achieved, fully shown when claimed, and
        // otherwise the tip animation is requested from g_Instance.
        if (!achieved)
        {
            tipSprite.alpha = 0;
            return;
        }
        string taskKey = "Achieve" + (int)dt + "_" + taskIndex;
        if (PlayerPrefs.HasKey(taskKey))
        {
            tipSprite.alpha = 1F;
        }
        else
        {
            g_Instance.SendMessage("AhieveTipProc", tipSprite, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void acceptAward(int taskIndex , DailyTask dt)
    {
        DataManager.instance.addToTotalCoin(coinAward);
        GameTime_Listener.instance.FinishTask();
        PlayerPrefs.SetInt("Achieve" + (int)dt + "_" + taskIndex, 1);
    }
}
