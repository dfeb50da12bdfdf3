using UnityEngine;

public class PanelAlphaListener : MonoBehaviour
{
    private UIPanel parentPanel;

    private UIPanel thisPanel;

    // Use this for initialization
    void Start()
    {
        parentPanel = transform.parent.GetComponent<UIPanel>();

        thisPanel = GetComponent<UIPanel>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!parentPanel || !thisPanel) return;

        // Copies the parent alpha each frame so this panel fades with it.
        thisPanel.alpha = parentPanel.alpha;
    }
}
