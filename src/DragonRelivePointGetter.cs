/*
 * Dragon-specific relive point getter that adds itself to the shared rpGetterList.
 * updateReliveInfo restarts its point list from a given platform and index. ResetPlatform places
 * the dragon dragonNearDistance behind the current relive point, walking back across preceding
 * platforms when there aren't enough points left on the current one.
 */
using UnityEngine;

public class DragonRelivePointGetter : RelivePointGetter {

    public static DragonRelivePointGetter drp_Instance;

    void Awake() {
        drp_Instance = this;
    }

    // Use this for initialization
    void Start() {
        RelivePointGetter.rpGetterList.Add(this);
    }

    public void updateReliveInfo(PlatformLink pLink,int index) {
        if(!pLink) return;

        overideLink = pLink;
        startIndex = index;
        pointIndex = index;
        pLinkList.Clear();
        
        SetRelivePoint(pLink);
    }

    public void ResetPlatform() {
        RelivePointGetter rpGetter = CharacterReliveListener.instance.currentRpGetter;
        if(!rpGetter) return;

        PlatformLink pLink = rpGetter.transform.root.GetComponent<PlatformLink>();
        if(!pLink) return;

        float dragonNearDistance = ValidDatas.instance.dragonNearDistance;
        int stepsLeft = Mathf.RoundToInt(dragonNearDistance / pLink.pointStep);

        int currentIndex = rpGetter.reliveIndex;

        // With pointStep 2 and distance 10, there are 5 steps; from index 3, 2 steps remain, so
        // the walk moves to the previous link's last index (say 9) and the dragon lands at 7.
        while(stepsLeft > currentIndex) {
            stepsLeft -= currentIndex;

            pLink = RelivePointGetter.preConnectLink(pLink);

            if(!pLink) return;

            currentIndex = pLink.walkGuidarPoints.Count - 1;
        }

        DragonAutoMove.dam_Instance.ResetDragon(pLink, currentIndex-stepsLeft);
    }
}
