/*
 * On start, slides its transform config to "Target" and opens the "ResurrectionFrame" menu. It
 * then waits for the PlayerPrefs key "UITag" to leave 1, slides back to "Start" and releases its
 * root panel. isInAction reports whether this sequence is running.
 */
using UnityEngine;
using System.Collections;

public class GAME_OVER_LISTENER : MonoBehaviour
{
    public static GAME_OVER_LISTENER instance;

    //进行中。
    private bool needWait;

    private multyTransformConfig mtConfig;

    //动作时间。
    public float transitionInTime = 0.25f;

    public float stayTime = 0.5f;

    public float transitionOutTime = 0.25f;
    
    public bool isInAction { get { return needWait; } }

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        if (needWait) yield break;
    
        mtConfig = GetComponent<multyTransformConfig>();

        needWait = true;

        mtConfig.lerpToStatePointInTime("Target", transitionInTime);

        while (mtConfig.needWait) yield return null;

        MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("ResurrectionFrame");

        // Acts as a handshake: the sequence stays paused until other code sets "UITag" to another
        // value or deletes it, since a missing key reads as 0.
        PlayerPrefs.SetInt("UITag", 1);

        while (PlayerPrefs.GetInt("UITag", 0) == 1) yield return null; 

        mtConfig.lerpToStatePointInTime("Start", transitionOutTime);

        while (mtConfig.needWait) yield return null;

        needWait = false;

        NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
    }
}
