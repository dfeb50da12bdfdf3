/*
 * Shrinks child UIPanels until their box colliders fit on screen. Start loops forever over the
 * panels not in exceptPanelList, waits out any playing panel animation, then runs checkColliders
 * and polls the shared examing flag so that only one panel is checked at a time. Each collider is
 * checked once, tracked in colList, and the scale drops by fixScale per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPANELSIZEFIX : MonoBehaviour
{
	public enum fixType
	{
		Hor,
		Ver,
		Both
	}
	bool examing;
	public fixType fType;
	
	UIPanel[] uiPanels;
	UIPanel currentPanel;
	
	List<Collider> colList = new List<Collider>();

    public float fixScale = 0.1f;
    public List<UIPanel> exceptPanelList = new List<UIPanel>();

	IEnumerator Start ()
	{
		while(true)
		{
			uiPanels = GetComponentsInChildren<UIPanel>();
			for(int i = 0;i < uiPanels.Length;i ++)
			{
                if (exceptPanelList.Contains(uiPanels[i]) == false)
                {
                    if (uiPanels[i].animation && uiPanels[i].animation.isPlaying)
                    {
                        yield return new WaitForSeconds(uiPanels[i].animation.clip.length);
                    }
                    StartCoroutine(checkColliders(uiPanels[i]));
                    while (examing)
                    {
                        yield return null;
                    }
                }
				yield return null;
			}
			yield return null;
		}
	}
	
	IEnumerator checkColliders(UIPanel uiPanel)
	{
		examing = true;
		BoxCollider[] bColliders = uiPanel.GetComponentsInChildren<BoxCollider>();
		for(int i = 0;i < bColliders.Length;i ++)
		{
            if (colList.Contains(bColliders[i]) == false)
            {
                // Uses the camera on this object to project the collider's world bounds to screen
                // pixels.
                Vector3 screenMax = camera.WorldToScreenPoint(bColliders[i].bounds.max);
                Vector3 screenMin = camera.WorldToScreenPoint(bColliders[i].bounds.min);
                if (fType != fixType.Ver)
                {
                    // Each pass shrinks all three axes by fixScale, stopping once the bounds are
                    // inside the screen width or the x scale is no more than fixScale.
                    while ((screenMax.x > Screen.width || screenMin.x < 0) && uiPanel.transform.localScale.x > fixScale)
                    {
                        uiPanel.transform.localScale -= new Vector3(fixScale, fixScale, fixScale);
                        screenMax = camera.WorldToScreenPoint(bColliders[i].bounds.max);
                        screenMin = camera.WorldToScreenPoint(bColliders[i].bounds.min);
                        yield return null;
                    }
                }
                if (fType != fixType.Hor)
                {
                    // The vertical loop also uses the x scale as its floor.
                    while ((screenMin.y < 0 || screenMax.y > Screen.height) && uiPanel.transform.localScale.x > fixScale)
                    {
                        uiPanel.transform.localScale -= new Vector3(fixScale, fixScale, fixScale);
                        screenMax = camera.WorldToScreenPoint(bColliders[i].bounds.max);
                        screenMin = camera.WorldToScreenPoint(bColliders[i].bounds.min);
                        yield return null;
                    }
                }
                // A collider is recorded only after fitting, so a later rescale of its panel is
                // not rechecked for it.
                colList.Add(bColliders[i]);
            }
			yield return null;
		}
		examing = false;
	}
}
