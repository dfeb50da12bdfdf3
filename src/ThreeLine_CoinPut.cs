/*
 * Walks a putter along the track and lays award prefabs in one of three lanes. StartAIInvoke
 * schedules three repeating calls: statementChange rolls the award, lane, laying and jump,
 * displayCoin spawns the current award and files it under the platform's lane list, and walkAlong
 * advances the putter. Collected awards queued by addCollectingCoins are destroyed one per physics
 * step.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class sceneAwardInfo {
    public GameObject award;
    public bool jumpEnable = true;
    public bool canAppearAtObstacleAssembly = true;
}

public class ThreeLine_CoinPut : AITemplate {

    public sceneAwardInfo[] aInfos;

    [Range(0, 1)]
    public float instantiateProb = 0.3f;
    [Range(0, 1)]
    public float jumpProb = 0.3f;
    public float instantiateDur = 0.1f;
    public float stateChangeDur = 10;
    public int maxInsceneCoin = 50;
    public int gcCollectCount = 100;

    protected int collectedCount = 0;

    public static ThreeLine_CoinPut instance;

    protected GameObject coinObject;
    protected List<GameObject> coinList = new List<GameObject>();
    protected List<GameObject> collectingList = new List<GameObject>();
    protected bool isCoinInstantiate = false;
    protected int obstacleIndex = 0;
    protected Collider currentCollider;
    protected int awardIndex = 0;


    /// <summary>
    /// Returns the first entry whose prefab matches; an unknown prefab also yields 0, the same as
    /// the first entry.
    /// </summary>
    public int GetAwardIndex(GameObject award) {
        for (int i = 0; i < aInfos.Length; i++) {
            if (award == aInfos[i].award) { return i; }
        }
        return 0;
    }

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Starts normal placement on the newest piece: a new award, lane and jump roll every
    /// stateChangeDur, an award laid every instantiateDur, and a step along the track every physics
    /// step.
    /// </summary>
    public void StartAIInvoke() {
        ResetDisplay();
        InvokeRepeating("statementChange", 0, stateChangeDur);
        InvokeRepeating("displayCoin", instantiateDur, instantiateDur);
        InvokeRepeating("walkAlong", 0, Time.fixedDeltaTime);
    }

    // Past the end of the linked track, or with its piece removed, the putter goes on from the
    // newest piece in a lane still free there.
    void walkAlong() {
        FectchNext();
        if (!currentPlatform) ResetDisplay();
    }

    public void addCollectingCoins(List<GameObject> targetList) { collectingList.AddRange(targetList); }

    void FixedUpdate() {
        if (collectingList.Count != 0) {
            coinList.Remove(collectingList[0]);
            Destroy(collectingList[0]);
            collectingList.RemoveAt(0);

            collectedCount++;
            // With gcCollectCount 100, assets are unloaded and a collection is forced after the
            // 100th, 200th, and so on destroyed award.
            if (collectedCount % gcCollectCount == 0) {
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }
    }

    public void ResetDisplay() {
        RefetchPlaform();

        // While laying, the lanes with no awards yet on the current platform are candidates, and
        // the last in left, middle, right order wins: with left and right empty, the right lane is
        // chosen. If there is no candidate, or laying is off, laying turns off and the lane stays
        // as it is.
        List<float> normalX = new List<float>();
        if (isCoinInstantiate) {
            if (currentPlatform.leftCoinList.Count == 0)
                normalX.Add(-pcHelper.MaxRange);
            if (currentPlatform.middleCoinList.Count == 0)
                normalX.Add(0);
            if (currentPlatform.rightCoinList.Count == 0)
                normalX.Add(pcHelper.MaxRange);
        }

        if (normalX.Count != 0)
            SetHorizontal(normalX[normalX.Count - 1]);
        else isCoinInstantiate = false;
    }

    public void statementChange() {
        if (!currentPlatform || paused)
            return;

        if (!GameManager.instance.isGameActive())
            return;

        awardIndex = Random.Range(0, aInfos.Length);
        // Laying is also refused once coinList reaches maxInsceneCoin, so this roll is where the
        // in-scene cap applies.
        isCoinInstantiate = (Random.value <= instantiateProb && coinList.Count < maxInsceneCoin);
        float[] xValue = { -pcHelper.MaxRange, 0, pcHelper.MaxRange };
        SetHorizontal(xValue[Random.Range(0, xValue.Length)]);

        if (Random.value <= jumpProb && aInfos[awardIndex].jumpEnable)
            Jump();
    }

    public void displayCoin() {
        if (!currentPlatform || paused) return;
        if (!GameManager.instance.isGameActive()) return;
        if (!isCoinInstantiate) return;
        sceneAwardInfo aInfo = aInfos[awardIndex];

        //如果有障碍component并检测到无金币对象
        if (currentPlatform.GetComponentInChildren<obstaclePointGetter>()
            && !aInfo.canAppearAtObstacleAssembly)
            return;

        if (!currentPlatform.acceptAwards) return;

        // Awards spawn at the putter's own pose, so they land wherever walkAlong and SetHorizontal
        // have moved it.
        Vector3 targetPoint = transform.position;
        coinObject = aInfo.award;

        GameObject coin = (GameObject)Instantiate(coinObject,
            targetPoint, transform.rotation);

        // Lane lists are matched by exact comparison of horizontalMove with the three lane values;
        // any other value files the award only in coinList.
        if (horizontalMove == -pcHelper.MaxRange)
            currentPlatform.leftCoinList.Add(coin);
        if (horizontalMove == 0)
            currentPlatform.middleCoinList.Add(coin);
        if (horizontalMove == pcHelper.MaxRange)
            currentPlatform.rightCoinList.Add(coin);

        coinList.Add(coin);
    }
}
