using UnityEngine;
using System.Collections;

public class DiamondNumber_Display : Number_Display
{
    public UILabel DiamindsNumber;
     
    public static DiamondNumber_Display d_instance;

    int Diamind;

    void Awake()
    {
        d_instance = this;
    }
     
    IEnumerator Start()
    {
        // Waits until the base number display is ready.
        while (Number_Display.instance.NeedWait)
            yield return null;
        mtConfig = GetComponent<multyTransformConfig>();

        moveFarme();

        ab_Event += lateRemoveUI;
    }

    void Update()
    {

    }

    protected void moveFarme()
    {
        Diamind = DataManager.instance.DiamondCount;

        // Only counts below 1000 are written and animated. Larger counts leave the label
        // unchanged.
        if (Diamind < 1000)
        {
            DiamindsNumber.text = Diamind.ToString();
            
            // Skips the number animation while the frame is moving.
            if (mtConfig.needWait) return;
            NumberDown(); StartCoroutine(NumberUpward());
        }
    }

    void lateRemoveUI()
    {
        NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
    }
}
