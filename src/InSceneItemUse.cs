/*
 * In-game item button built on PurchaseButton. Its count is stored in PlayerPrefs per selected
 * character and loaded in Awake. A click raises ebuClick, waits for InSceneItemTimeList and checks
 * it and useEnabled. It then fades this and the linked buttons, decrements the stored count and
 * raises eauClick. At zero it removes the item through InSceneItemList, keyed by the first
 * animation name.
 */
using UnityEngine;
using System.Collections;

public delegate void eventAfterUseClick();

public delegate void eventBeforeUseClick();

public class InSceneItemUse : PurchaseButton
{
    public UIFadeManager[] linkTransferButtons;

    public UILabel propCountLabel;

    public string refferKey;

    protected int count;

    protected Vector3 startLocalPosition;

    protected bool useEnabled = true;

    protected event eventAfterUseClick eauClick;

    protected event eventBeforeUseClick ebuClick;
     
    // Use this for initialization
    protected void Awake()
    {
        // The key is refferKey followed by the character index, so "prop" with character 2 reads
        // "prop2".
        count = PlayerPrefs.GetInt(refferKey + DataManager.instance.getSelectedCharacter(), 0);
        
        propCountLabel.text = count.ToString();

        startLocalPosition = transform.localPosition;
    }

    protected IEnumerator OnClick()
    {
        // ebuClick fires before any check, so it runs even when the use is then refused.
        if (ebuClick != null) ebuClick();

        InSceneItemTimeList iitList = InSceneItemTimeList.instance; while (!iitList) { yield return null; iitList = InSceneItemTimeList.instance; }

        if (!iitList.CanUseItem) yield break;

        if (!useEnabled) yield break;

        UIFadeManager uifManager = GetComponent<UIFadeManager>();
        
        if (uifManager)
        {
            uifManager.btnClicked();

            for (int i = 0; i < linkTransferButtons.Length; i++) linkTransferButtons[i].btnClicked();

            while (!uifManager.isFading) yield return null;
        }

        string reffer = refferKey + DataManager.instance.getSelectedCharacter();

        // The pre-decrement writes the reduced value, so 3 is stored as 2.
        PlayerPrefs.SetInt(reffer, --count);
        
        propCountLabel.text = count.ToString();

        if (eauClick != null) eauClick();

        //有可能在事件函数中处理了次地址。
        if (count == 0) InSceneItemList.instance.deleteProp(animSeriaze[0]);
    }

    public void DisableUsage()
    {
        useEnabled = false;

        // Stops the texture animation loop along with any pending click coroutine.
        StopAllCoroutines();
    }

    public void EnableUsage()
    {
        transform.localPosition = startLocalPosition;

        useEnabled = true;

        //使用无计数器按下无效。
        StartCoroutine(Start());
    }
}
