/*
 * Spreads the activation of child objects over time. An editor context-menu action records the
 * children in order of their walk-point index and deactivates each one; at runtime Start turns
 * them back on one at a time, waiting ValidDatas.instance.drawCallDuration seconds before each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Draw_CallHelper : MonoBehaviour 
{
    public List<GameObject> childrenGameObjectList = new List<GameObject>();
    IEnumerator Start()
    {
        int index = 0;
        while (index < childrenGameObjectList.Count)
        {
            yield return new WaitForSeconds(ValidDatas.instance.drawCallDuration);
            childrenGameObjectList[index].SetActive(true);
            index++;
            yield return null;
        }
    }
    [ContextMenu("根据与起始点的距离录入摆设")]
    public void insertChildrenTransformList()
    {
        // PreView reactivates and clears any earlier list, so running this again records each
        // child once.
        PreView();
        PlatformLink pLink = transform.root.GetComponent<PlatformLink>();
        List<GameObject> unSortList = new List<GameObject>();
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            unSortList.Add(transform.GetChild(i).gameObject);
        }
        DNStart dnStart = FindObjectOfType<DNStart>();
        // Selection sort: each pass picks the unsorted child with the smallest DNStart index, and
        // ties keep the earlier child. For example, indices A=7, B=3, C=3 give the order B, C, A.
        while (childrenGameObjectList.Count < childCount)
        {
            int minIndex = -1;
            GameObject nearestChild = null;
            for (int i = 0; i < unSortList.Count; i++)
            {
                int pointIndex = dnStart.getNearestIndex(unSortList[i].transform, pLink);
                if (minIndex == -1 || pointIndex < minIndex)
                {
                    minIndex = pointIndex;
                    nearestChild = unSortList[i];
                }
            }
            childrenGameObjectList.Add(nearestChild);
            unSortList.Remove(nearestChild);
            // Recorded children stay hidden until Start reactivates them.
            nearestChild.SetActive(false);
        }
    }
    [ContextMenu("预览")]
    public void PreView()
    {
            for (int i = 0; i < childrenGameObjectList.Count; i++)
            {
                childrenGameObjectList[i].SetActive(true);
            }
            childrenGameObjectList.Clear();
    }
}
