/*
 * Manages a fixed pool of timer panels for active power-ups. Start records each panel's placed
 * position as its slot target and then moves the panel's x to panelStartPosition_X. When a panel
 * is free, addItem takes the first one not marked isUsing. It gives that panel the matching
 * powerUpTipInfo and the slot target at the current in-use count, then appends it to
 * USING_IITLIST. EndUse removes a panel from the list and restarts the repacking. The repacking
 * slides each remaining panel, once it reports hasReachedTarget, to the slot for its new list
 * index.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
[Serializable]
public class powerUpTipInfo
{
    public string folderPath;
    public string[] seriazeNames;
    public PowerUpTypes puTypes;
}

public class InSceneItemTimeList : MonoBehaviour {
    Transform[] timeCountPanels;
    public Inscene_Item_TimeListener[] iitListeners;
    List<Inscene_Item_TimeListener> USING_IITLIST = new List<Inscene_Item_TimeListener>();
    public powerUpTipInfo[] putInfos;
    public static InSceneItemTimeList instance;

    public float panelStartPosition_X = -120;

    #region 外界光速位置
    Vector3[] targetPoints = new Vector3[0];
    #endregion

    #region 特效始点与终点
    public float sublimentTime = 0.25f;

    #endregion

    /// <summary>
    /// Linear search for the first entry of the given type; it returns null when no entry matches.
    /// </summary>
    public powerUpTipInfo GetPutInfo(PowerUpTypes puTypes)
    {
        for (int a = 0; a < putInfos.Length; a++)
        {
            if (putInfos[a].puTypes == puTypes)
                return putInfos[a];
        }
        return null;
    }

    public Inscene_Item_TimeListener GetIitListener()
    {
        for (int a = 0; a < iitListeners.Length; a++)
        {
            if (!iitListeners[a].isUsing)
                return iitListeners[a];
        }
        return null;
    }

    void Awake()
    {
        instance = this;
    }

    public bool CanUseItem
    {
        // USING_IITLIST holds the panels handed out, so a count equal to the pool size means no
        // panel is free.
        get { return USING_IITLIST.Count < iitListeners.Length; }
    }

	// Use this for initialization
	void Start () {
        timeCountPanels = new Transform[iitListeners.Length];
        targetPoints = new Vector3[timeCountPanels.Length];
        for (int a=0;a< targetPoints.Length; a++)
        {
            timeCountPanels[a] =  iitListeners[a].transform;
            Vector3 targetPoint = timeCountPanels[a].position;
            targetPoints[a] = targetPoint;
            // targetPoint is a struct copy, so the stored slot keeps its original x while only the
            // panel is moved to the start x.
            targetPoint.x = panelStartPosition_X;
            timeCountPanels[a].position = targetPoint;
        }
	}


    public void addItem(PowerUpTypes puTypes)
    {
        if (!CanUseItem)
            return;
        StartCoroutine(lateAddItem(puTypes));
    }

    IEnumerator lateAddItem(PowerUpTypes puTypes)
    {
        while (targetPoints.Length==0)
        {
            yield return null;
        }
        powerUpTipInfo putInfoSet = GetPutInfo(puTypes);
        Inscene_Item_TimeListener UnusedIITListener = GetIitListener();
        // The slot index is the number of panels already in use, so the n-th concurrent item
        // (counting from 0) takes targetPoints[n].
        Vector3 targetPoint = targetPoints[USING_IITLIST.Count];
        UnusedIITListener.copyAnimInfo(putInfoSet, targetPoint);
        USING_IITLIST.Add(UnusedIITListener);
    }


    public void EndUse(Inscene_Item_TimeListener iitListener)
    {
        USING_IITLIST.Remove(iitListener);
        // StopAllCoroutines also halts a lateAddItem still waiting on targetPoints and any earlier
        // placeSubliment, so only the newest repacking runs.
        StopAllCoroutines();
        StartCoroutine(placeSubliment());
    }

    IEnumerator placeSubliment()
    {
        int index = 0;
        while (index < USING_IITLIST.Count)
        {
            while (!USING_IITLIST[index].hasReachedTarget)
            {
                yield return null;
            }
            float preTime = 0;
            while (preTime < sublimentTime)
            {
                float lerpValue = preTime / sublimentTime;
                USING_IITLIST[index].transform.position = Vector3.Lerp(USING_IITLIST[index].transform.position, targetPoints[index], lerpValue);
                // Progress advances by fixedDeltaTime once per rendered frame. With sublimentTime
                // 0.25 and a step of 0.02, the slide lasts 13 frames.
                preTime += Time.fixedDeltaTime;
                yield return null;
            }
            index++;
            yield return null;
        }
    }

}
