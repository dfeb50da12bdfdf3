/*
 * Lock tip popup drawn 15 above startGameMenuManager.DepthMax and repositioned by that manager.
 * After pfIn's fade-out flag turns on and off, it counts down totalDelay and then sends HideUI. It
 * waits for that fade and releases its root panel. addDelayTime and fadeOut change the countdown
 * while it runs.
 */
using UnityEngine;
using System.Collections;

public class lockTipDepthListener : MonoBehaviour
{
    public PanelFadeIn pfIn;

    //预定延迟时间。
    public float delay = 0.5f;

    private float totalDelay;//一直缓存另外累加的过度时间。

    //预定延迟剩余时间。
    private float missingTime;

    private UISprite sprite;

    public static lockTipDepthListener instance;

    void Awake()
    {
        instance = this;
        totalDelay = missingTime = delay;
    }

    IEnumerator Start()
    {
        sprite = GetComponent<UISprite>();

        startGameMenuManager sgmManager = startGameMenuManager.instance;

        if (!sgmManager)
        {
            // Without a menu manager, the tip is released at once.
            NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject); yield break;
        }

        sprite.depth = sgmManager.DepthMax + 15;
        sgmManager.fixLocalPosition(sprite.transform);

        //这里是为了让物体检测模式和物体销毁模式分离。
        while (!pfIn.isFadingOut) yield return null;
        while (pfIn.isFadingOut) yield return null;

        //累计延长预定延迟销毁时间。
        float preTime = 0.0f;

        while (preTime < totalDelay)
        {
            // missingTime holds the remaining countdown for addDelayTime to read.
            preTime += Time.deltaTime; missingTime = totalDelay - preTime; yield return null;
        }

        pfIn.SendMessage("HideUI", SendMessageOptions.DontRequireReceiver);
        
        while (!pfIn.isFadingOut) yield return null;
        while (pfIn.isFadingOut) yield return null;

        NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
    }

    //本质上来说，它是延长了等待时间，相当于设置了它的延迟时间。
    public void addDelayTime()
    {
        // Extends only when less than delay remains, topping the remaining time back up to delay.
        // With delay 0.5 and 0.2 left, totalDelay grows by 0.3.
        if (missingTime >= delay) return;

        totalDelay +=  delay - missingTime; //累加上延迟。
    }

    //淡出。
    public void fadeOut()
    {
        // A total of zero ends the countdown at the next loop check.
        totalDelay = 0.0f; //每次淡出将延迟时间设置为0；
    }
}
