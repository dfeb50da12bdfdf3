/*
 * Runs the daily task rotation and polls its achievements. StartTask works out how many update
 * periods have passed since a stored reference time. It advances a stored day counter by that
 * many, clears the saved claim marks of each day it steps onto, and selects the task for the
 * resulting day from tInfos by wrapping the day around the array. Update then polls the selected
 * task every frame, and each of its awards calls back into reachAchive, which compares DataManager
 * statistics against fixed thresholds. Progress lives in PlayerPrefs under "TaskDay" and
 * "FirstPlayTime", and the selected task is kept in a static field.
 */
using UnityEngine;
using System.Collections;
using System;

public class DM_Listener : MonoBehaviour
{
    DataManager dtManager;

    public taskInfo[] tInfos;
    /// <summary>
    /// Shared through a static, so checkCTInfoNull and other callers see the task chosen by
    /// whichever listener last ran setTask.
    /// </summary>
    public static taskInfo currentTaskInfo;

    /// <summary>
    /// Set in Awake, so the last listener to wake becomes the instance.
    /// </summary>
    static public DM_Listener instance = null;

    void Awake() { instance = this; }

    void Start()
    {
        // Cached here for reachAchive; calls from Update are covered because Unity runs Start
        // before the first Update.
        dtManager = DataManager.instance;
    }

    public void StartTask(DateTime dt)
    {
        // The very first call only seeds the counter at day 0 and records dt as the reference
        // time; no days are advanced.
        if (!PlayerPrefs.HasKey("TaskDay"))
        {
            PlayerPrefs.SetInt("TaskDay",0);
            setTask(0);
            PlayerPrefs.SetString("FirstPlayTime", dt.ToString());
            return;
        }
        string lastTime = PlayerPrefs.GetString("FirstPlayTime");
        DateTime savedTime = Convert.ToDateTime(lastTime);

        // Advancing runs as a coroutine, one frame per elapsed period, so isTimeLocking stays true
        // until the stored values are rewritten.
        StartCoroutine(startTaskProc(dt, savedTime));
    }

    bool timeLock = false;

    /// <summary>
    /// Length of one task day in hours; every period boundary is a multiple of it past the
    /// reference time.
    /// </summary>
    public int updateHour = 24;

    public bool isTimeLocking
    {
        get { return timeLock; }
    }

    IEnumerator startTaskProc(DateTime dt, DateTime savedTime)
    {
        timeLock = true;
        // hourNow is the offset of the limit being tested, starting one period past the reference.
        int hourNow = updateHour;
        DateTime limitMin = savedTime.AddHours(hourNow);
        int taskDay = PlayerPrefs.GetInt("TaskDay");
        // With updateHour 24, suppose OverTime holds for the +24h and +48h limits but not for
        // +72h. Then taskDay rises by two, hourNow ends at 72, and the stored reference below
        // becomes savedTime plus 48 hours.
        while (LoginAwardList.OverTime(dt, limitMin))
        {
            ++taskDay;
            // Clears the claim marks of the task the day moves onto, so that task's awards can be
            // claimed again.
            deleteTaskAchieveNote(taskDay);
            hourNow += updateHour;
            limitMin = savedTime.AddHours(hourNow);
            yield return null;
        }
        PlayerPrefs.SetInt("TaskDay", taskDay);
        // The reference time moves to the last block boundary, so the part of a block already
        // passed still counts toward the next day.
        PlayerPrefs.SetString("FirstPlayTime", savedTime.AddHours(hourNow - updateHour).ToString());
        setTask(taskDay);
        timeLock = false;
    }

    public void deleteTaskAchieveNote(int day)
    {
        // Wraps the day onto the array, so with 5 entries day 7 maps to entry 2. tInfos must not
        // be empty, since an integer modulo by zero throws.
        day %= tInfos.Length;
        tInfos[day].deleteDailyAchieve();
    }

    /// <summary>
    /// Picks the task for the stored day when none is selected yet, falling back to day 0 if the
    /// counter was never saved.
    /// </summary>
    public void checkCTInfoNull()
    {
        if (currentTaskInfo != null) return;
        int taskDay = PlayerPrefs.GetInt("TaskDay", 0);
        setTask(taskDay);
    }

    public void setTask(int day)
    {
        // Uses the same wrapping as deleteTaskAchieveNote, so both address the same entry for a
        // given day.
        day %= tInfos.Length;
        currentTaskInfo = tInfos[day];
        // Reloads each award's achieved flag from PlayerPrefs, so only awards already claimed
        // start out achieved.
        currentTaskInfo.loadAchieved();
    }

    void Update()
    {
        if (currentTaskInfo == null) return;
        // Every award not yet achieved re-evaluates its condition through reachAchive on each
        // frame.
        currentTaskInfo.Achieve(this);
    }

    /// <summary>
    /// Maps a task and an award index to a threshold test on DataManager's current values. Only
    /// indices 0 to 2 are handled; any other pair falls through to false.
    /// </summary>
    public bool reachAchive(DailyTask dt , int taskIndex)
    {

        switch (dt)
        {
            case DailyTask.DM001:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.getDistance() >= 1000;
                    case 1:
                        return dtManager.getLevelCoins() >= 50;
                    case 2:
                        return dtManager.getScore(true) >= 3500;
                }
                break;

            case DailyTask.DM002:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.getDistance() >= 1000;
                    case 1:
                        return dtManager.getLevelCoins() >= 1500;
                    case 2:
                        return dtManager.getScore(true) >= 15000;
                }
                break;

            case DailyTask.DM003:
                switch (taskIndex)
                {
                    case 0:
                        // A combined condition needs both parts at once, here a distance of at
                        // least 500 with no level coins collected.
                        return dtManager.getDistance() >= 500 && dtManager.getLevelCoins() == 0;
                    case 1:
                        return dtManager.getScore(true) >= 30000;
                    case 2:
                        return dtManager.getDistance() >= 1500 && dtManager.getLevelCoins() == 0;
                }
                break;

            case DailyTask.DM004:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.getDistance() >= 3000;
                    case 1:
                        return dtManager.getLevelCoins() >= 250;
                    case 2:
                        return dtManager.ReliveTime >= 1;
                }
                break;

            case DailyTask.DM005:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.getLevelCoins() >= 1000;
                    case 1:
                        return dtManager.getDistance() >= 6000;
                    case 2:
                        return dtManager.SpeedUptime >= 1;
                }
                break;

            case DailyTask.DM006:
                switch (taskIndex)
                {
                    case 0:
                        // This condition has no distance requirement; it holds whenever both
                        // counts are zero.
                        return dtManager.getLevelCoins() == 0 && dtManager.ReliveTime == 0;
                    case 1:
                        return dtManager.JumpTime >= 20;
                    case 2:
                        return dtManager.getDistance() >= 10000;
                }
                break;

            case DailyTask.DM007:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.getDistance() >= 80000;
                    case 1:
                        return dtManager.getLevelCoins() >= 25000;
                    case 2:
                        return dtManager.SpeedUptime >= 2;
                }
                break;

            case DailyTask.DM008:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.JumpTime >= 20;
                    case 1:
                        return dtManager.KillCount >= 5;
                    case 2:
                        return dtManager.MagnetTime >= 1;
                }
                break;

            case DailyTask.DM009:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.getDistance() >= 10000;
                    case 1:
                        return dtManager.ReliveTime >= 1;
                    case 2:
                        return dtManager.KillCount >= 10;
                }
                break;

            case DailyTask.DM010:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.getDistance() >= 3000 && dtManager.getLevelCoins() == 0;
                    case 1:
                        return dtManager.getScore(true) >= 50000;
                    case 2:
                        return dtManager.DoubleCoinTime >= 1;
                }
                break;

            case DailyTask.DM011:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.getDistance() >= 3000;
                    case 1:
                        return dtManager.getLevelCoins() >= 250;
                    case 2:
                        return dtManager.DeathTime >= 2;
                }
                break;

            case DailyTask.DM012:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.JumpTime >= 50;
                    case 1:
                        return dtManager.getDistance() >= 6000;
                    case 2:
                        return dtManager.SpeedUptime >= 1;
                }
                break;

            case DailyTask.DM013:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.getLevelCoins() == 0 && dtManager.getDistance() >= 5000;
                    case 1:
                        return dtManager.KillCount >= 25;
                    case 2:
                        return dtManager.getDistance() >= 20000;
                }
                break;

            case DailyTask.DM014:
                switch (taskIndex)
                {
                    case 0:
                        return dtManager.MagnetTime >= 1;
                    case 1:
                        return dtManager.getLevelCoins() >= 1000;
                    case 2:
                        return dtManager.ReliveTime >= 2;
                }
                break;
        }

        // Reached for unlisted tasks and for indices outside 0 to 2.
        return false;
    }


}
