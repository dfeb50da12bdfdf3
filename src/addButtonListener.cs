/*
 * Prop slot on the character screen. setAnimInfo takes a prop name and, after removing every '0',
 * a name without '_' shows the slot as empty. An empty slot gets the default icon, hidden labels,
 * fade time -1 and a stopped animation. Otherwise it builds a folder path and five frame names,
 * reads the count from PlayerPrefs and restarts the animation.
 */
using UnityEngine;

public class addButtonListener : PurchaseButton
{
    public Texture2D defaultIcon;

    public UILabel countLabel;

    public UISprite spriteBackGround;

    public string refferKey = "propCount";

    public void setAnimInfo(string refferName,int currentIndex)
    {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();

        // Removes every '0' in the name, not only a trailing one.
        refferName = refferName.Replace("0", string.Empty);

        if (!refferName.Contains("_"))
        {
            countLabel.gameObject.SetActive(false); spriteBackGround.gameObject.SetActive(false);
            // A fade time of -1 marks the slot as empty, and OnClick tests for this value.
            uifManager.time = -1; uifManager.btnClicked();
            uiTexture.mainTexture = defaultIcon;
            StopAllCoroutines(); return;
        }
        
        countLabel.gameObject.SetActive(true); spriteBackGround.gameObject.SetActive(true);

        string[] properties = refferName.Split('_');
        
        // For "x_y", the folder is "x/y/", the frames are "x_y0" to "x_y4", and the count key for
        // character 3 is "x_y0propCount3".
        folderPath = properties[0] + "/" + properties[1] + "/";
        
        animSeriaze = new string[5];
        
        for (int i = 0; i < animSeriaze.Length; i++) { animSeriaze[i] = refferName + i.ToString(); } int amount = 0;

        amount = PlayerPrefs.GetInt(animSeriaze[0] + refferKey + currentIndex, 0);

        countLabel.text = amount.ToString(); uifManager.time = 1;

        uifManager.OnDisable(); StartCoroutine(Start());
    }

    void OnClick()
    {
        NewCharacterSelectionListener selectionListener = NewCharacterSelectionListener.instance;
        //在未解锁的情况下提示解锁信息。
        if (selectionListener && selectionListener.isLocking)
        {
            // A locked character shows the unlock tip instead of opening props.
            selectionListener.ShowUnLockTip(); return;
        }

        UIFadeManager uifManager = GetComponent<UIFadeManager>();
        // A filled slot (time 1) ignores the click, so only empty slots open prop selection.
        if (uifManager && uifManager.time != -1) return;

        NewCharacterSelectionListener.instance.propButtonClick(null);
    }
}
