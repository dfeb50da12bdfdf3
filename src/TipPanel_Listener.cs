/*
 * Runs the tip sequence once from Start. It snaps to "Target", waits delay seconds, slides to
 * "Start", and shows the tip label camera until a label exists and stops tiping. It then hides the
 * camera and slides back.
 */
using UnityEngine;
using System.Collections;

public class TipPanel_Listener : MonoBehaviour {

    public GameObject tipLabelCamera;
    multyTransformConfig mtConfig;

    public float delay = 5, transitionInTime = 0.25f, transitionOutTime = 0.25f;

    IEnumerator Start()
    {
        mtConfig = GetComponent<multyTransformConfig>();

        if (!mtConfig) yield break;

        mtConfig.viewAsTargetStateMent();

        yield return new WaitForSeconds(delay);

        mtConfig.lerpToStatePointInTime("Start", transitionInTime);

        while (mtConfig.needWait)
            yield return null;

        tipLabelCamera.SetActive(true);

        // The instance stays null until the label's Awake runs, so the loop keeps waiting until
        // then.
        while (!TipLabel_Listener.instance || TipLabel_Listener.instance.isTiping)
            yield return null;

        tipLabelCamera.SetActive(false);
        
        mtConfig.lerpToStatePointInTime("Target", transitionOutTime);
    }
}
