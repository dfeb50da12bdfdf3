/*
 * Coin putter bound to one lane that lays awards on request; each queued TrainItemInfo names a
 * platform, a walk-index range and a prefab. FixedUpdate starts one request at a time, and
 * displayAwardProc walks the platform, laying the prefab every jumpDur or instantiateDur between
 * fromIndex and toIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum layingSlot {
    SlotLeft,
    SlotMiddle,
    SlotRight
}

public class trainCoinPutter : ThreeLine_CoinPut {
    /// <summary>
    /// Refreshed by each instance's Awake with all active putters; getMyTrainCoinPutter returns the
    /// first one on a lane, or null.
    /// </summary>
    public static trainCoinPutter[] tcPutters = new trainCoinPutter[0];
    public static trainCoinPutter getMyTrainCoinPutter(layingSlot ls) {
        for (int i = 0; i < tcPutters.Length; i++) {
            if (tcPutters[i].lSlot == ls)
                return tcPutters[i];
        }

        return null;
    }

    public float jumpDur = 0.1f;
    public layingSlot lSlot = layingSlot.SlotMiddle;

    [HideInInspector]
    public List<TrainItemInfo> tiList = new List<TrainItemInfo>();

    private bool isLaying = false;

    void Awake() {
        tcPutters = FindObjectsOfType<trainCoinPutter>();
    }

    /// <summary>
    /// Replaces the base FixedUpdate, so collected awards are not drained here. Requests for a
    /// missing platform, or for the one the player is on, are dropped and clear isJumping.
    /// </summary>
    void FixedUpdate() {
        if (tiList.Count != 0 && !isLaying) {

            if (!tiList[0].targetLink ||
                tiList[0].targetLink == pcHelper.CurrentPlatform) {
                isJumping = false;
                tiList.RemoveAt(0);
                return;
            }

            isLaying = true;

            switch (lSlot) {
                case layingSlot.SlotLeft:
                    SetHorizontal(-pcHelper.MaxRange);
                    break;
                case layingSlot.SlotMiddle:
                    SetHorizontal(0);
                    break;
                case layingSlot.SlotRight:
                    SetHorizontal(pcHelper.MaxRange);
                    break;
            }

            StartCoroutine(displayAwardProc(tiList[0].targetLink,
                tiList[0].fromIndex, tiList[0].toIndex, tiList[0].layObject));

            tiList.RemoveAt(0);
        }
    }

    public bool IsLaying { get { return isLaying; } }

    private IEnumerator displayAwardProc(PlatformLink plink,
            int fromIndex, int toIndex, GameObject award) {
        // A new platform restarts the walk from its start; the same one continues where the last
        // request stopped.
        if (currentPlatform != plink) {
            currentPlatform = plink;
            walkingIndex = 0;
            subDistance = 0;
        }

        float preTime = 0;

        // Takes one step per frame until fromIndex, laying nothing; losing the platform ends the
        // request.
        while (walkingIndex < fromIndex) {
            FectchNext();
            while (paused) { yield return null; }
            if (!currentPlatform) {
                isLaying = false;
                yield break;
            }
            yield return null;
        }

        while (walkingIndex < toIndex) {
            FectchNext();
            preTime += Time.fixedDeltaTime;

            float layDuration = isJumping ? jumpDur : instantiateDur;

            if (preTime >= layDuration) {

                while (paused) { yield return null; }

                GameObject targetObject = (GameObject)Instantiate(award,
                    transform.position, transform.rotation);

                if (!currentPlatform) {
                    isLaying = false;
                    yield break;
                }

                // Awards go only into the platform's lane list, not into coinList.
                switch (lSlot) {
                    case layingSlot.SlotMiddle:
                        currentPlatform.middleCoinList.Add(targetObject);
                        break;
                    case layingSlot.SlotLeft:
                        currentPlatform.leftCoinList.Add(targetObject);
                        break;
                    case layingSlot.SlotRight:
                        currentPlatform.rightCoinList.Add(targetObject);
                        break;
                }

                // Subtracting keeps the leftover time: with steps of 0.02 and instantiateDur 0.1,
                // an award lands about every fifth frame.
                preTime -= layDuration;
            }

            yield return null;
        }

        isLaying = false;
    }
}
