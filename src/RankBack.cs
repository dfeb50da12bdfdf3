using UnityEngine;
using System.Collections;

public class RankBack : MonoBehaviour
{
    public chartsGrooveListener cgListener;

    IEnumerator OnClick()
    {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();

        // A click while the fade of the first one runs is ignored; the collider goes only after it.
        if (uifManager.isFading) yield break;

        uifManager.btnClicked();

        while (uifManager.isFading) yield return null;

        cgListener.ChartsOut();

        // Clears the click owner so other buttons respond again.
        MenuClick.mClick = null;

        // Removing the collider stops a second click.
        Destroy(collider);
    }
}
