/*
 * Tracks play time. gameTime starts from the saved GameTime value and levelGameTime counts the
 * current life; both advance only while the game is active and playing. As levelGameTime passes
 * each SpeedUpSection threshold, scaled by speedUpTimeScale, that section's speedUpValue is added
 * to the player's maxSpeed once. After a relive, the level clock restarts and the bonuses are
 * taken back once the next speed-up ends. The level clock also picks the game-over bundle, and
 * FinishTask records per-hour task counts in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimeSection
{
    public int hourMax;
    private int count;
    public void FinishTask(float gTime)
    {
        // E.g. hourMax 2 allows up to 7200 seconds; a longer gTime leaves the FinishedTask_2 count
        // unchanged.
        float maxSeconds = hourMax * 3600f;
        if (gTime > maxSeconds)
        {
            return;
        }
        count = PlayerPrefs.GetInt("FinishedTask_" + hourMax.ToString(), 0);
        count++;
        PlayerPrefs.SetInt("FinishedTask_" + hourMax.ToString(), count);
    }
}

[System.Serializable]
public class SpeedUpSection
{
    public float level_GameTime;
    public float speedUpValue;
    [HideInInspector]
    public bool level_Achieved;
}

[System.Serializable]
public class gameOverTexInfo
{
    public float levelLastTime;
    public string gameOverBundleName;
}

public class GameTime_Listener : MonoBehaviour
{
    public TimeSection[] tSections;
    public SpeedUpSection[] suSections;
    public gameOverTexInfo[] gotInfos;

    private float gameTime;
    private float levelGameTime;

    public float PlayTime
    {
        get { return gameTime; }
    }

    public static GameTime_Listener instance;
    public float speedUpTimeScale = 60f;
    PlayerControllerHelper pcHelper
    {
        get { return PlayerControllerHelper.instance; }
    }

    void Awake()
    {
        instance = this;
    }
    IEnumerator Start()
    {
        // On a run without the FP key, the key is set and the saved data file is deleted.
        if (!PlayerPrefs.HasKey("FP"))
        {
            PlayerPrefs.SetInt("FP", 0x01);
            foreverDataSaver.getMyDataSaver().DeleteFile();
        }
        gameTime = PlayerPrefs.GetFloat("GameTime", 0f);
        GameManager.instance.onPauseGame += OnGamePause;

        while (!CharacterReliveListener.instance)
        {
            yield return null;
        }
        CharacterReliveListener.instance.rEvent += OnCharacterRelive;
    }

    public string getGameOverName()
    {
        // Scans from the end, so with thresholds listed in ascending order it returns the highest
        // one reached; e.g. thresholds 0, 3 and 6 at 250 s (over 180, under 360) give the second
        // bundle. Returns null when none is reached.
        for (int i = gotInfos.Length - 1; i >= 0; i--)
        {
            if (levelGameTime >= gotInfos[i].levelLastTime * speedUpTimeScale)
            {
                return gotInfos[i].gameOverBundleName;
            }
        }
        return null;
    }

    public void FinishTask()
    {
        for (int i = 0; i < tSections.Length; i++)
        {
            tSections[i].FinishTask(gameTime);
        }
    }

    void FixedUpdate()
    {
        if (!GameManager.instance.isGameActive())
        {
            return;
        }
        if (!ValidDatas.instance.IsGamePlaying)
        {
            return;
        }
        gameTime += Time.fixedDeltaTime;
        levelGameTime += Time.fixedDeltaTime;

        if (!pcHelper)
        {
            return;
        }
        for (int i = 0; i < suSections.Length; i++)
        {
            // level_GameTime is scaled by speedUpTimeScale, so with the default 60 a value of 2
            // fires after 120 seconds of level time; level_Achieved keeps each bonus from
            // stacking.
            if (suSections[i].level_Achieved == false && suSections[i].level_GameTime * speedUpTimeScale < levelGameTime)
            {
                pcHelper.maxSpeed += suSections[i].speedUpValue;
                suSections[i].level_Achieved = true;
            }
        }
    }

    private void OnGamePause(bool paused)
    {
        // Disabling the component stops FixedUpdate, which freezes both clocks while paused.
        enabled = !paused;
    }
    private void OnCharacterRelive()
    {
       
        StartCoroutine(lateResetLevelGameTime());
    }
    IEnumerator lateResetLevelGameTime()
    {
        while (!GameManager.instance.isGameActive())
        {
            yield return null;
        }
        while (!ValidDatas.instance.IsGamePlaying)
        {
            yield return null;
        }
        // Waits for a speed-up to start and then finish before resetting, so the earlier bonuses
        // stay in place during that speed-up.
        while (!PlayerPowerUpListener.instance.isSpeedingUp)
        {
            yield return null;
        }
        while (PlayerPowerUpListener.instance.isSpeedingUp)
        {
            yield return null;
        }
        levelGameTime = 0f;
        // Only sections that were applied are reverted, so maxSpeed loses exactly the bonuses this
        // component added.
        for (int i = 0; i < suSections.Length; i++)
        {
            if (suSections[i].level_Achieved == true)
            {
                suSections[i].level_Achieved = false;
                pcHelper.maxSpeed -= suSections[i].speedUpValue;
            }
        }
    }
}
