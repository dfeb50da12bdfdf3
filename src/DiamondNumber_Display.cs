/*
 * Shows the diamond count from DataManager in a label once the shared Number_Display instance has
 * finished waiting. It also subscribes a handler to ab_Event that releases the root panel through
 * NGUIDelloc.
 */
using UnityEngine;
using System.Collections;

public class DiamondNumber_Display : Number_Display
{
    public UILabel DiamindsNumber;
     
    public static DiamondNumber_Display d_instance;

    int diamondCount;

    void Awake()
    {
        d_instance = this;
    }
     
    IEnumerator Start()
    {
        // The config and count are read only after Number_Display.instance.NeedWait turns false.
        while (Number_Display.instance.NeedWait)
            yield return null;
        mtConfig = GetComponent<multyTransformConfig>();

        moveFrame();

        ab_Event += lateRemoveUI;
    }

    void Update()
    {

    }

    protected void moveFrame()
    {
        diamondCount = DataManager.instance.DiamondCount;

        // Counts of 1000 or more leave the label text as it was and skip the number animation.
        if (diamondCount < 1000)
        {
            DiamindsNumber.text = diamondCount.ToString();
            
            // While the transform config is mid-transition, the label is updated but the
            // NumberDown and NumberUpward animation is skipped.
            if (mtConfig.needWait) return;
            NumberDown(); StartCoroutine(NumberUpward());
        }
    }

    void lateRemoveUI()
    {
        NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
    }
}
