/*
 * Sets up a training platform. Start computes each fixed item's walk point range on this platform
 * and adds the item to the coin putter list of every lane whose flag is set, so one item can
 * appear in up to three lanes. Two editor actions place the teaching trigger at the end of its
 * section and spawn a trap at the start of its section.
 */
using UnityEngine;

public class TrainLevelListener : MonoBehaviour
{

    public Transform teachBox;
    public TrainItemInfo teachInfo;
    public TrainItemInfo TrapInfo;
    public TrainItemInfo[] fixedItems;


    PlatformLink pLink;

    protected void Start()
    {
        pLink = GetComponent<PlatformLink>();

        for (int i = 0; i < fixedItems.Length; i++)
        {
            fixedItems[i].getIndexSection(pLink);
            if (fixedItems[i].leftRoutine)
                trainCoinPutter.getMyTrainCoinPutter(layingSlot.SlotLeft).tiList.Add(fixedItems[i]);

            if (fixedItems[i].rightRoutine)
                trainCoinPutter.getMyTrainCoinPutter(layingSlot.SlotRight).tiList.Add(fixedItems[i]);

            if (fixedItems[i].middleRoutine)
                trainCoinPutter.getMyTrainCoinPutter(layingSlot.SlotMiddle).tiList.Add(fixedItems[i]);
        }
    }

    [ContextMenu("纠正教学触发器位置")]
    public void FixTeachBox()
    {
        pLink = GetComponent<PlatformLink>();
        teachInfo.getIndexSection(pLink);
        Transform targetTransform = pLink.walkGuidarPoints[teachInfo.toIndex];
        teachBox.position = targetTransform.position;
        // Orients the box so its forward points opposite the point's up, and its up opposite the
        // point's forward.
        teachBox.rotation = Quaternion.LookRotation(-targetTransform.up, -targetTransform.forward);
    }

    [ContextMenu("摆设陷阱位置")]
    public void locateTrap()
    {
        pLink = GetComponent<PlatformLink>();
        TrapInfo.getIndexSection(pLink);
        Transform targetTransform = pLink.walkGuidarPoints[TrapInfo.fromIndex];
        Vector3 targetPosition = targetTransform.position;
        // The trap faces along the walk point, but with its up flipped against the point's up.
        Quaternion targetRotation = Quaternion.LookRotation(targetTransform.forward, -targetTransform.up);

        // Each use adds another trap parented to this platform; earlier traps are not removed.
        GameObject trapObject = Instantiate(TrapInfo.layObject, targetPosition, targetRotation) as GameObject;
        trapObject.transform.parent = transform;
    }
}
