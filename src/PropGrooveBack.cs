/*
 * On click, plays the UIFadeManager fade, returns the selection chart to "Start" and destroys its
 * own collider so it cannot be clicked again.
 */
using UnityEngine;
using System.Collections;

public class PropGrooveBack : MonoBehaviour
{
    IEnumerator OnClick()
    {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();

        uifManager.btnClicked();

        while (uifManager.isFading) yield return null;
        
        NewCharacterSelectionListener.instance.ChartInOut("Start");

        Destroy(collider);
    }
}
