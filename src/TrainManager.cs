/*
 * Decides whether the training level runs. Awake reads the last training end time from PlayerPrefs
 * and, when training is due again, routes the source platform to the training platform group.
 * Start waits for the game to become active, then loads either the training UI or the battle UI.
 * EndTrain switches from training to normal play. SaveAndExit records the end time first, so
 * training is skipped for the next 24 hours.
 */
using UnityEngine;
using System.Collections;
using System;

public class TrainManager : MonoBehaviour
{

    public static TrainManager instance;
    public static bool autoEndTrain = false;

    public PlatformLink sourceLink;
    public PlatformLink trainGroup;
    bool trained = false;

    GameObject targetObject;

    public bool trainOn = true;

    bool gameStart = false;

    public bool canGameStart { get { return gameStart; } }
    public bool hasTrained { get { return trained; } }

    void Awake()
    {
        instance = this;

        // With no saved time, the default lies far in the past, so training is due on first play.
        string lastEndTrainTime = PlayerPrefs.GetString("EndTrainTime", "1970-1-1 0:0:0");
        DateTime dt = Convert.ToDateTime(lastEndTrainTime);

        DateTime validDate = dt.AddHours(24); // 有效期是24小时, 到达指定时间后, 重新开启训练场。

        // trained is true while the current time is within the 24 hour window.
        trained = !LoginAwardList.OverTime(DateTime.Now, validDate);

        if (!trained)
        {
            // This rewiring depends on trained alone; trainOn only affects which menu Start loads.
            sourceLink.pLinks = new PlatformLink[] {trainGroup};
        }
        gameStart = true;
    }

    IEnumerator Start()
    {
        while (!GameManager.instance.isGameActive())
        {
            yield return null;
        }
        if (!trained && trainOn)
        {
            targetObject = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("TrainUI");

            // Lets a caller request that training end as soon as the training UI loads; the flag
            // is cleared after use.
            if (autoEndTrain)
            {
                EndTrain();
                autoEndTrain = false;
            }
        }
        else
        {
            targetObject = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("BattleProp");
            InputController.instance.startGame();
        }
    }

    public void EndTrain()
    {
        TrainUIManager.instance.skipButton.SetActive(false);
        if (startTrainTipTrigger.instance)
        {
            // Keeps the opening tip from showing once training has ended.
            startTrainTipTrigger.instance.FreezeTrigger();
        }
        StartCoroutine(endTrainProc());
    }

    IEnumerator endTrainProc()
    {
        yield return new WaitForSeconds(0.5f);
        GameManager.instance.gameRelive(true);
        InputController.instance.startGame();
        // The training panel is released and the battle UI loaded only when Start loaded a panel.
        if (targetObject)
        {
            NGUIDelloc.getMyDelloc().ReleasePanel(targetObject);
            MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("BattleProp");
        }
    }

    public void SaveAndExit()
    {
        PlayerPrefs.SetString("EndTrainTime", DateTime.Now.ToString());
        StartCoroutine(saveAndExitProc());
    }

    IEnumerator saveAndExitProc()
    {
        TrainStateManager tsManager = TrainStateManager.instance;
        // Without a state manager, the end time is still saved but EndTrain is not called.
        if (!tsManager) yield break;

        tsManager.Tip("TUTFIN");

        while (tsManager.isTiping)
        {
            yield return null;
        }

        EndTrain();
    }
}
