/*
 * Gift dialog handler that keeps exitCollider pinned each physics step to an anchor child. On
 * click, any mouse or touch ray hitting exitCollider forwards the click there. Otherwise it waits
 * for MenuClick, plays its fade and returns the selection chart to "Start". If the static
 * productId is set, it then purchases that product and shows the success tip.
 */
using UnityEngine;
using System.Collections;

public class GIFTRECEPT : MonoBehaviour
{
    public PanelFadeIn pfIn;
    
    public static string productId;

    public Collider exitCollider;

    public Camera uiCam;

    private RaycastHit hit;

    GameObject exitReffer;

    // Use this for initialization
    void Start()
    {
        // The anchor is created as a child at the collider's starting position, so the collider
        // follows this object's movement in FixedUpdate.
        exitReffer = new GameObject("exitReffer");

        exitReffer.transform.position = exitCollider.transform.position;

        exitReffer.transform.parent = transform;
    }

    void FixedUpdate()
    {
        exitCollider.transform.position = exitReffer.transform.position;
    }

    IEnumerator OnClick()
    {
        Ray[] rays = fingerRays();

        for (int i = 0; i < rays.Length; i++)
        {
            // A ray hitting the exit collider forwards the click to its OnClick, and the gift flow
            // stops here.
            if (exitCollider.Raycast(rays[i], out hit, Mathf.Infinity))
            { exitCollider.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); yield break; }
        }

        // Another object holds the click, so this one is dropped.
        if (MenuClick.mClick && MenuClick.mClick.gameObject != gameObject) yield break;

        while (MenuClick.mClick == null) yield return null;

        UIFadeManager uifManager = GetComponent<UIFadeManager>();
        
        if (uifManager)
        {
            uifManager.btnClicked();

            while (uifManager.isFading) yield return null;
        }

        //保护淡出。
        while (pfIn && pfIn.isFadingOut) yield return null;

        //这里的外围调用十分冗杂。
        NewCharacterSelectionListener.instance.ChartInOut("Start");

        // A null or empty productId skips the purchase. Because the field is static, a value set
        // elsewhere stays for every instance.
        if (!string.IsNullOrEmpty(productId))
        {
            GamePillingListener.instance.Purchase(productId);

            //处理登陆奖励相关信息。
            GamePillingListener.instance.PurchaseSuccessTip
                (NewCharacterSelectionListener.instance.TipPoint, true);
        }
    }

    /// <summary>
    /// Returns one ray from the mouse in the Windows or macOS editor, otherwise one ray per touch.
    /// With no touches the array is empty, so no exit hit is found.
    /// </summary>
    Ray[] fingerRays()
    {
        RuntimePlatform rPlatform = Application.platform;

        if (rPlatform == RuntimePlatform.WindowsEditor || rPlatform == RuntimePlatform.OSXEditor)
        {
            Ray ray1 = uiCam.ScreenPointToRay(Input.mousePosition);

            Ray[] rays = new Ray[] { ray1 };

            return rays;
        }

        int count = Input.touchCount;

        Ray[] autoRays = new Ray[count];

        for (int i = 0; i < count; i++)
        {
            autoRays[i] = uiCam.ScreenPointToRay(Input.GetTouch(i).position);
        }

        return autoRays;
    }
}
