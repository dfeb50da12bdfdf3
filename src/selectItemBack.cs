/*
 * Click coroutine for a back button. If the object has a UIFadeManager that is mid-fade, the click
 * is ignored; otherwise the click is played. The handler then hides the lock and starts the chart
 * transition to "LOADING". After that transition finishes plus another 0.1 s, it calls
 * InitAllStaticMembers.
 */
using UnityEngine;
using System.Collections;

public class selectItemBack : MonoBehaviour {
    IEnumerator OnClick() {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();
        if (uifManager)
        {
            if (uifManager.isFading)
                yield break;
            uifManager.btnClicked();
        }
        NewCharacterSelectionListener ncsListener= NewCharacterSelectionListener.instance;
        ncsListener.btnLock.SetActive(false);
        ncsListener.ChartInOut(false, "LOADING");
        while (ncsListener.chartRanging)
            yield return null;
        yield return new WaitForSeconds(0.1f);
        GameManager.instance.InitAllStaticMembers();
    }
}
