/*
 * Holds placement data for one training item: which third of a platform's walk points it occupies,
 * which lanes use it, and what object to lay there.
 */
using UnityEngine;

[System.Serializable]
public class TrainItemInfo
{
    public positionType pType;

    public bool leftRoutine = true;
    public bool middleRoutine = true;
    public bool rightRoutine = true;

    public GameObject layObject;

    [HideInInspector]
    public PlatformLink targetLink;

    int startIndex;
    int targetIndex;

    public int fromIndex { get { return startIndex; } }
    public int toIndex { get { return targetIndex; } }

    public void getIndexSection(PlatformLink pLink)
    {
        // Integer division drops any remainder. With 10 points, sectionCount is 3, giving front 0
        // to 2, middle 3 to 5 and back 6 to 8, with point 9 in no section. Fewer than 3 points
        // give sectionCount 0 and empty ranges.
        int sectionCount = pLink.walkGuidarPoints.Count / 3;

        switch (pType)
        {
            case positionType.PositionFront:
                startIndex = 0;
                targetIndex = sectionCount - 1;
                break;

            case positionType.PositionMiddle:
                startIndex = sectionCount;
                targetIndex = sectionCount * 2 - 1;
                break;

            case positionType.PositionBack:
                startIndex = sectionCount * 2;
                targetIndex = sectionCount * 3 - 1;
                break;
        }

        targetLink = pLink;
    }
}
