/*
 * Releases this UI's root object through NGUIDelloc whenever the game is inactive.
 */
using UnityEngine;

public class BattleFrame : MonoBehaviour {
    private void Update()
    {
        if (!GameManager.instance.isGameActive()) 
        {
            NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
        }
    }
}
