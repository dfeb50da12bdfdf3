/*
 * Loads a platform's obstacles gradually. Start waits until the player is on the preceding
 * platform and that platform's helper has finished. It then instantiates obstacles in the order
 * given by obListIndexRankList, each one once its refferIndex comes near this platform's
 * startIndex. obstacleLoadInfo holds each obstacle's prefab, local pose, reference walk-point
 * index and loaded flag. The editor helper RankIndex builds the order list by ascending
 * refferIndex. Helpers chain through isLoadOver, which checks the last obstacle in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class obstacleLoadInfo
{
    public GameObject prefab;
    public Vector3 localPosition;
    public Vector3 localEulerAngles;
    public int refferIndex;
    [HideInInspector]
    public bool loaded = false;
}

public class LoadOp_Helper : MonoBehaviour 
{
    public int detailPart = 5;
    public List<obstacleLoadInfo> obstacleList = new List<obstacleLoadInfo>();
    public List<int> obListIndexRankList = new List<int>();
    private List<Transform> childList = new List<Transform>();
    PlayerControllerHelper pcHelper
    {
        get
        {
            return PlayerControllerHelper.instance;
        }
    }
    public bool isLoadOver
    {
        get
        {
            // Loading follows the rank order, so a loaded last entry means all are loaded; the
            // rank list must not be empty.
            int _index = obListIndexRankList[obListIndexRankList.Count - 1];
            return obstacleList[_index].loaded;
        }
    }
    public PlayerPowerUpListener puListener
    {
        get
        {
            return PlayerPowerUpListener.instance;
        }
    }
    IEnumerator Start()
    {
        int index = 0;
        PlatformLink pLink = transform.root.GetComponent<PlatformLink>();
        PlatformLink preLink = RelivePointGetter.preConnectLink(pLink);
        // With no preceding platform, this coroutine ends and loads nothing.
        if (!preLink)
        {
            yield break;
        }
        LoadOp_Helper preLH = preLink.GetComponentInChildren<LoadOp_Helper>();
        // By precedence this is !pcHelper || (not on preLink && preLH): it waits while no player
        // helper exists, or while the player is elsewhere and the previous platform has a helper.
        while(!pcHelper||pcHelper.CurrentPlatform != preLink && preLH)
        {
            yield return null;
        }
        
        // Waits for the previous platform to finish loading, but stops waiting during either
        // speed-up or when no power-up listener exists.
        while (preLH && !preLH.isLoadOver && puListener && !puListener.isSpeedingUp && !puListener.isSpeedingValueUp)
        {
            yield return null;
        }
        
        // Integer division, e.g. 42 walk points with detailPart 5 give a window of 8.
        int indexOff = pLink.walkGuidarPoints.Count/detailPart;
        while (index < obListIndexRankList.Count)
        {
            // The pacing delay is skipped during speed-ups or while a PlaneListener instance
            // exists, so obstacles appear back to back.
            if (!PlayerPowerUpListener.instance.isSpeedingUp && !PlayerPowerUpListener.instance.isSpeedingValueUp
                && !PlaneListener.instance)
            {
                yield return new WaitForSeconds(ValidDatas.instance.drawCallDuration);
            }
            while(!reachPreInstantiate(indexOff,obListIndexRankList[index],pLink))
            {
                yield return null;
            }
            loadObstacle(obListIndexRankList[index]);
            index++;
            yield return null;
        }
    }
    public void loadObstacle(int index)
    {
        GameObject rsltObstacle = null;
        if (!Application.isPlaying)
        {
            rsltObstacle = Instantiate(obstacleList[index].prefab) as GameObject;
        }else
        {
            // In play mode the prefab is looked up by name in the manager folder named after this
            // GameObject, then copied.
            rsltObstacle = V_Obstacle_Manager.instance.getObject(name,obstacleList[index].prefab.name);
            rsltObstacle = Instantiate(rsltObstacle) as GameObject;
        }
        rsltObstacle.transform.parent = transform;
        rsltObstacle.transform.localPosition = obstacleList[index].localPosition;
        rsltObstacle.transform.localEulerAngles = obstacleList[index].localEulerAngles;
        obstacleList[index].loaded = true;
    }
    public bool reachPreInstantiate(int offIndex,int index,PlatformLink pLink)
    {
        // For example, refferIndex 20 with startIndex 15 and offIndex 8 gives |5| < 8, so the
        // obstacle loads.
        return Mathf.Abs(obstacleList[index].refferIndex - pLink.startIndex) < offIndex;
    }
    #region 编辑相关
    public void RankIndex()
    {
        List<int> unRankedList = new List<int>();
        for (int i = 0; i < obstacleList.Count; i++)
        {
            unRankedList.Add(i);
        }
        // Appends to the existing list and stops once it holds as many entries as obstacleList, so
        // it sorts nothing if the list is already full. Ties keep the lower index, e.g.
        // refferIndex values [5,2,9] give [1,0,2].
        while (obListIndexRankList.Count < obstacleList.Count)
        {
            int minIndex = -1;
            int prefIndex = -1;
            for (int i = 0; i < unRankedList.Count; i++)
            {
                int refferIndex = obstacleList[unRankedList[i]].refferIndex;
                if (minIndex == -1 || refferIndex < minIndex)
                {
                    minIndex = refferIndex;
                    prefIndex = i;
                }
            }
            obListIndexRankList.Add(unRankedList[prefIndex]);
            unRankedList.RemoveAt(prefIndex);
        }
    }
    #endregion
}
