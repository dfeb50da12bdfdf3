/*
 * After PlayingCameraAdjust exists and its vw_Reflect is no longer exactly 1, child UI objects are
 * moved horizontally. multyTransformConfig objects get their Start and Target state transforms
 * adjusted, plus their own transform unless needWait is set. Other UIWidget children are adjusted
 * directly. FixPosition maps an object's x within the adjusted screen rect to the same fraction of
 * the full screen width.
 */
using UnityEngine;
using System.Collections;

public class fullScreenAdaptation : MonoBehaviour
{
    /// <summary>
	/// 待适配的物体要在 UI Root(2D) 的 Canvas/Widget/Panel 上
    /// </summary>
    
    private float brWidth;
    private float brHeight;

    public Camera uiCamera;
    PlayingCameraAdjust pcAdjust
    {
        get
        {
            return PlayingCameraAdjust.getMyCameraAdjust();
        }
    }
    IEnumerator Start()
    {
        while(!pcAdjust)
        {
            yield return null;
        }
        while(pcAdjust.vw_Reflect == 1f)
        {
            yield return null;
        }
		
        // The true argument includes inactive children.
        multyTransformConfig[] mtConfigs = GetComponentsInChildren<multyTransformConfig>(true);
        for (int i = 0; i < mtConfigs.Length; i++)
        {
            Transform startTransform = mtConfigs[i].getStateTransform("Start");
            Transform targetTransform = mtConfigs[i].getStateTransform("Target");
            FixPosition(startTransform);
            FixPosition(targetTransform);
            if(!mtConfigs[i].needWait)
            {
                FixPosition(mtConfigs[i].transform);
            }
        }
        UIWidget[] uiWidgets = GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < uiWidgets.Length; i++)
        {
            Transform widgetTransform = uiWidgets[i].transform;
            // Widgets carrying a multyTransformConfig were handled above, so they are not moved
            // twice.
            if (!widgetTransform.GetComponent<multyTransformConfig>())
            {
                FixPosition(widgetTransform);
            }
        }
    }
    public void FixPosition(Transform target)
    {
        if(!target)
        {
            return;
        }
        Rect screenRect = pcAdjust.getScreenRect();
        //原始状态这个target的屏幕视线
        Vector3 targetPosition = uiCamera.WorldToScreenPoint(target.position);
        // For example, a rect with xMin 100 and width 800 and a target at x 300 give 0.25, which
        // on a 1000-wide screen becomes x 250; y and depth are kept.
        float off = (targetPosition.x - screenRect.xMin) / screenRect.width;
        targetPosition.x = Screen.width * off;
        target.position = uiCamera.ScreenToWorldPoint(targetPosition);
    }
}
