/*
 * Copies DataManager's KillCount into this object's UILabel every frame, skipping frames without a
 * DataManager.
 */
using UnityEngine;

public class killCountListener : MonoBehaviour {

    UILabel killCountLabel;

    private void Start()
    {
        killCountLabel = GetComponent<UILabel>();
    }
    void Update()
    {
        if (!DataManager.instance)
            return;

        killCountLabel.text =DataManager.instance.KillCount.ToString();
    }
}
