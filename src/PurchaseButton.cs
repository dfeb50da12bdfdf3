/*
 * Base for shop buttons. Start loads one texture per animSeriaze name from Resources under
 * folderPath and cycles them on uiTexture without end. OnClick plays the fade and buy sound, asks
 * GamePillingListener to purchase productId and shows the success tip at successTipPoint.
 * Subclasses restart Start to change the animation.
 */
using UnityEngine;
using System.Collections;

public class PurchaseButton : MonoBehaviour
{
    public string folderPath;

    public string[] animSeriaze;

    protected Texture[] animTextures;

    public UITexture uiTexture;

    public string productId;

    public Transform successTipPoint;

    protected IEnumerator Start()
    {
        // An empty name list means no animation, and the coroutine ends.
        if (animSeriaze.Length == 0) yield break;

        animTextures = new Texture[animSeriaze.Length];

        for (int i = 0; i < animTextures.Length; i++)
        {
            // A resource that is not found gives a null texture in that slot.
            animTextures[i] = UnityEngine.Resources.Load(folderPath + animSeriaze[i], typeof(Texture)) as Texture;
        }

        int index = 0;

        while (true)
        {
            // Frame 0 is held for 2 s and the others for 0.1 s, each plus one extra frame. Five
            // frames therefore loop in roughly 2.4 s.
            index %= animSeriaze.Length; uiTexture.mainTexture = animTextures[index];
            if (index == 0) yield return new WaitForSeconds(2.0f);
            else yield return new WaitForSeconds(0.1f);
            index++; yield return null;
        }
    }

    IEnumerator OnClick()
    {
        UIFadeManager uifManager = GetComponent<UIFadeManager>();
        if (uifManager)
        {
            uifManager.btnClicked();
        
            while (uifManager.isFading) yield return null;
        }

        AudioManager.instance.playSoundEffect(SoundEffects.BUYSOUNDEFFECT, false);

        GamePillingListener.instance.Purchase(productId);

        //调用此处之前，必须确定购物成功。
        GamePillingListener.instance.PurchaseSuccessTip(successTipPoint, true);
    }
}
