/*
 * Each time it is enabled, it triggers the fade manager and starts a move to "Target" lasting
 * oneLoopTime. isTiping stays true while that move runs.
 */
using UnityEngine;

public class TipLabel_Listener : MonoBehaviour {

    public static TipLabel_Listener instance;
    public UIFadeManager uif_Mark;
    multyTransformConfig mt_Tip;

    public float oneLoopTime = 2;
    public bool isTiping { get { return mt_Tip && mt_Tip.needWait; } }
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        uif_Mark.btnClicked();
        mt_Tip = GetComponent<multyTransformConfig>();
        mt_Tip.lerpToStatePointInTime("Target", oneLoopTime);
    }
}
