/*
 * Swaps full-screen menus. transitionInAll removes the mask, releases the current menu and loads
 * the one named by linkMenu. It multiplies its widget depths by ten, records the highest in
 * depthMax, pushes textures back by UITextureDepth, and fades hidePanels out. transitionOutAll
 * brings the mask back, hides this panel and releases the menu.
 */
using UnityEngine;
using System.Collections;

public class startGameMenuManager : MonoBehaviour 
{

    public static startGameMenuManager instance;

    private GameObject menu_Item;
    private UIPanel panel;
    private GameObject maskObject;
    private int depthMax;

    public UIPanel[] hidePanels;

    public float UITextureDepth = 15.0f;
    public float fadeDur = 1;

    public string linkMenu;

    public void fixLocalPosition(Transform target)
    {
        Vector3 localPosition = target.localPosition;
        // Dividing by the parent's z scale keeps the world offset fixed: with a depth of 15 and a
        // parent z scale of 0.5 the local z is -40.
        localPosition.z = -(UITextureDepth + 5) / (target.parent? target.parent.localScale.z : 1.0f); 

        target.localPosition = localPosition;
    }

    public int DepthMax
    {
        get
        {
            return depthMax;
        }
    }

    public bool hasMenu
    {
        get
        {
            return menu_Item != null;
        }
    }

    private void Awake()
    {
        instance = this;
    }
	// Use this for initialization
	void Start ()
    {
		// Loads the mask at start; transitionInAll destroys it and transitionOutAll reloads it if
		// it is gone.
		AudioManager.instance.playOpMusic (true);
		maskObject = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("Mask"); // 加载蒙板
	}

    public void transitionInAll(float targetAlpha = 1.0f)
    {
		Destroy (maskObject);
		maskObject = null;
		
        panel = GetComponent<UIPanel>();
        panel.alpha = targetAlpha;

        if (menu_Item)
        {
            NGUIDelloc.getMyDelloc().ReleasePanel(menu_Item);
            menu_Item = null;
        }
        menu_Item = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName(linkMenu);

        UIWidget[] widgets = menu_Item.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widgets.Length; i++)
        {
            // A depth of 3 becomes 30. depthMax is never lowered, so it keeps the highest depth
            // seen across all loads.
            widgets[i].depth *= 10;
            if (widgets[i].depth > depthMax)
            {
                depthMax = widgets[i].depth;
            }

            UITexture texture = widgets[i] as UITexture;
            if (texture)
            {
                Vector3 currentPosition = texture.transform.localPosition;
                // Textures sit 5 units nearer zero than targets placed by fixLocalPosition,
                // because that method uses UITextureDepth plus 5.
                currentPosition.z = -UITextureDepth / (texture.transform.parent ? texture.transform.parent.localScale.z : 1.0f);
                texture.transform.localPosition = currentPosition;
            }
        }

        // Stops any fade already running before starting the new one.
        StopAllCoroutines();
        StartCoroutine(hidePanelsProc(0.0f));
    }

    public void transitionOutAll()
    {
        if (!maskObject)
        {
            maskObject = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("Mask");
        }

        panel = GetComponent<UIPanel>();
        panel.alpha = 0.0f;

        if (menu_Item)
        {
            NGUIDelloc.getMyDelloc().ReleasePanel(menu_Item);
            menu_Item = null;
        }

        // The hidden panels keep whatever alpha and active state they had; any fade in progress
        // just stops.
        StopAllCoroutines();

    }

    IEnumerator hidePanelsProc(float targetAlpha)
    {
        if (targetAlpha != 0)
        {
            for (int i = 0; i < hidePanels.Length; i++)
                hidePanels[i].gameObject.SetActive(true);
        }
        float preTime = 0.0f;
        while (preTime < fadeDur)
        {
            float lerpValue = preTime / fadeDur;
            for (int i = 0; i < hidePanels.Length; i++)
                hidePanels[i].alpha = Mathf.Lerp(hidePanels[i].alpha, targetAlpha, lerpValue);

            preTime += Time.deltaTime;
            yield return null;
        }

        for (int i = 0; i < hidePanels.Length; i++)
            hidePanels[i].alpha = targetAlpha;

        if (targetAlpha == 0)
        {
            for (int i = 0; i < hidePanels.Length; i++)
                hidePanels[i].gameObject.SetActive(false);
        }
    }

}
