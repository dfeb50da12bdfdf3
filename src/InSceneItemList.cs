/*
 * Lays out the selected character's owned in-scene items, plus a sword marker, in the order they
 * were bought. Start copies the world positions of positionRecords into positions and ranks the
 * items at once. deleteProp removes a saved entry and then ranks again with a one-second glide.
 * Ranking matches each item's first animSeriaze name against the saved list. The item's parent
 * moves to the position at the matching list index, and items with no match are hidden. The sword
 * goes to the slot just past the highest index in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class InSceneItemList : MonoBehaviour {
    public Camera uiCam;
    public UIFadeManager goldIcon;
    public Transform sword;
    Vector3[] positions=new Vector3[0];
    public InSceneItemUse[] isiUses;
    public Transform[] positionRecords;
    public static InSceneItemList instance;

    public Vector3 getTargetScreenPoint()
    {
        return uiCam.WorldToScreenPoint(goldIcon.transform.position);
    }

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        positions = new Vector3[positionRecords.Length];
        for (int a = 0; a < positionRecords.Length; a++)
        {
            positions[a] = positionRecords[a].position;
        }
        RankAsWhichBuyFirst(false);
        sword.gameObject.SetActive(DataManager.instance.WaveCount != 0);
	}


    public void deleteProp(string refferName)
    {
        string selectedCharacter = DataManager.instance.getSelectedCharacter().ToString();
        foreverDataSaver.getMyDataSaver().deletePureData(refferName, selectedCharacter);
        StartCoroutine(lateRank());
    }

    IEnumerator lateRank()
    {
        // positions starts as an empty array, so this waits for Start to fill it before any slot
        // is indexed.
        while (positions.Length == 0)
            yield return null;
        RankAsWhichBuyFirst(true);
    }

    IEnumerator LerpToPointInTime(Transform source, Vector3 target, float time)
    {
        float preTime = 0;
        while (preTime < time)
        {
            float lerpValue = preTime / time;
            // The lerp starts from the current position rather than a fixed start, and the
            // fraction preTime/time grows. For example, with time 1, a frame at 0.5 s closes half
            // of whatever gap remains.
            source.position = Vector3.Lerp(source.position, target, lerpValue);
            preTime += Time.deltaTime;
            yield return null;
        }
    }

    public void RankAsWhichBuyFirst(bool lerp=false)
    {
        if (!foreverDataSaver.getMyDataSaver())
            return;
        string selectedCharacter = DataManager.instance.getSelectedCharacter().ToString();
        List<string> tags = foreverDataSaver.getMyDataSaver().getDataList(selectedCharacter);
        int lastSlotIndex = -1;
        for (int isiIndex = 0; isiIndex < isiUses.Length; isiIndex++)
        {
            bool disAble = true;
            for (int tagIndex = 0; tagIndex < tags.Count; tagIndex++)
            {
                // The saved value at tagIndex is compared, so the list order is the buy order and
                // the same index picks the slot. For example, an item third in the list (index 2)
                // moves to positions[2].
                string selectedValue = foreverDataSaver.getMyDataSaver().getPureValue(tagIndex, selectedCharacter);
                if (isiUses[isiIndex].animSeriaze[0] == selectedValue)
                {
                    Transform refference = isiUses[isiIndex].transform.parent;
                    // continue only moves on to the next tag. If no later tag matches, disAble
                    // stays true and the parent is set inactive below.
                    if (!refference.gameObject.activeSelf)
                        continue;
                    if (!lerp)
                        refference.position = positions[tagIndex];
                    else
                        StartCoroutine(LerpToPointInTime(refference, positions[tagIndex], 1.0f));
                    if (lastSlotIndex < tagIndex)
                        lastSlotIndex = tagIndex;
                    disAble = false;
                    break;
                }
            }
            isiUses[isiIndex].transform.parent.gameObject.SetActive(!disAble);
        }
        // lastSlotIndex stays -1 when nothing matched, and then the sword is not moved. For
        // example, items at indices 0 and 2 put the sword at positions[3].
        if (lastSlotIndex!=-1)
        {
            if (!lerp)
                sword.position = positions[lastSlotIndex + 1];
            else
                StartCoroutine(LerpToPointInTime(sword, positions[lastSlotIndex + 1], 1.0f));
        }
    }
    public void HideSword()
    {
        sword.gameObject.SetActive(false);
    }
    public void ShowSword()
    {
        sword.gameObject.SetActive(true);
    }
}
