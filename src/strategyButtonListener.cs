/*
 * Spends one strategy wave when clicked. After the button's fade has begun and the player has
 * stopped attacking, it uses a wave through DataManager and spawns strategyEffect. countLabel
 * shows the remaining WaveCount.
 */
using UnityEngine;
using System.Collections;

public class strategyButtonListener : PurchaseButton
{
    public UILabel countLabel;
    public GameObject strategyEffect;

    public static strategyButtonListener instance;

    protected void Awake()
    {
        instance = this;
        countLabel.text = DataManager.instance.WaveCount.ToString();
    }

    IEnumerator OnClick()
    {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();
        if (uifManager)
        {
            uifManager.btnClicked();
            while (!uifManager.isFading)
            {
                yield return null;
            }
        }

        while (PlayerControllerHelper.instance.IsAttacking)
        {
            yield return null;
        }
        DataManager.instance.UseWave();
        Instantiate(strategyEffect);
    }

    /// <summary>
    /// Awake sets the label only once, so this must be called after WaveCount changes.
    /// </summary>
    public void UpdateLabel()
    {
        countLabel.text = DataManager.instance.WaveCount.ToString();
    }
}
