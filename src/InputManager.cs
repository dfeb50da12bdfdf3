/*
 * Turns touches into swipe commands, and only on Android and iPhone. Each frame, Update passes
 * every touch to ActiveTouch and then marks each tracked finger that is no longer present as
 * dropped. getFingerInfo keeps one FingerInfo per fingerId. On a finger's first frame, or its
 * first frame after a drop, it only records the start position and yields nothing. After that, the
 * offset from the start is tested for an upward swipe (Jump), a downward swipe (Slide) and a
 * sideways swipe (changeSlots), using sensitivity and distance copied from InputController in
 * Start. A detected gesture clears acceptInput, so that finger fires nothing more until it is
 * lifted and tracked again.
 */
using System.Collections.Generic;
using UnityEngine;

public class FingerInfo
{
    public int fingerId;
    public Vector2 startFingerPosition;
    public bool drop = false;
    public bool acceptInput = true;

    public FingerInfo(Touch touch)
    {
        fingerId = touch.fingerId;
        startFingerPosition = touch.position;
        acceptInput = true;
        drop = false;
    }

    /// <summary>
    /// drop is set only when no current touch carries this fingerId. It is not cleared here;
    /// instead getFingerInfo replaces the whole entry.
    /// </summary>
    public void examDrop()
    {
        for (int a = 0; a < Input.touchCount; a++)
        {
            Touch touch = Input.GetTouch(a);
            if (touch.fingerId == fingerId)
                return;
        }
        drop = true;
    }

    public Vector2 getDiff(Touch touch)
    {
        return touch.position - startFingerPosition;
    }

    /// <summary>
    /// Returns the ratio |dy/dx|, with a zero dx replaced by 1 to avoid dividing by zero. For
    /// example, a purely vertical 50-pixel drag gives 50.
    /// </summary>
    float getVerticalPercent(Touch touch)
    {
        Vector2 dir = getDiff(touch);
        if (dir.x == 0)
            dir.x = 1;
        return Mathf.Abs(dir.y / dir.x);
    }

    public bool Jump(Touch touch, float swipeSensitivty, Vector2 swipeDistance)
    {
        Vector2 dir = getDiff(touch);
        float verticalPer = getVerticalPercent(touch);
        // With sensitivity 2, the drag must be more than twice as tall as it is wide, and its
        // vertical travel must exceed swipeDistance.y.
        if (verticalPer > swipeSensitivty)
        {
            if (Mathf.Abs(dir.y) > swipeDistance.y)
            {
                if (dir.y > 0)
                {
                    acceptInput = false;
                    startFingerPosition = touch.position;
                    return true;
                }
            }
        }
        return false;
    }

    public bool Slide(Touch touch, float swipeSensitivty, Vector2 swipeDistance)
    {
        Vector2 dir = getDiff(touch);
        float verticalPer = getVerticalPercent(touch);
        if (verticalPer > swipeSensitivty)
        {
            if (Mathf.Abs(dir.y) > swipeDistance.y)
            {
                if (dir.y < 0)
                {
                    acceptInput = false;
                    startFingerPosition = touch.position;
                    return true;
                }
            }
        }
        return false;
    }

    public bool SlotChange(Touch touch, float swipeSensitivty, Vector2 swipeDistance)
    {
        Vector2 dir = getDiff(touch);
        float verticalPer = getVerticalPercent(touch);
        // The reciprocal is used here. With sensitivity 2 the ratio must be below 0.5, meaning the
        // drag is more than twice as wide as it is tall. Unlike Jump and Slide, the start position
        // is not reset.
        if (verticalPer < 1 / swipeSensitivty)
        {
            if (Mathf.Abs(dir.x) > swipeDistance.x)
            {
                acceptInput = false;
                return true;
            }
        }
        return false;
    }
}

public class InputManager : MonoBehaviour {
	public static InputManager instance;

    float swipeSensitivty;
    Vector2 swipeDistance;
    List<FingerInfo> fInfoList = new List<FingerInfo>();
    /// <summary>
    /// The list never shrinks. A fingerId that reappears after being dropped is replaced in place
    /// and returns null for that frame.
    /// </summary>
    public FingerInfo getFingerInfo(Touch touch)
    {
        for (int a = 0; a < fInfoList.Count; a++)
        {
            if (fInfoList[a].fingerId == touch.fingerId)
            {
                if (fInfoList[a].drop)
                {
                    fInfoList[a] = new FingerInfo(touch);
                    return null;
                }
                return fInfoList[a];
            }
        }
        fInfoList.Add(new FingerInfo(touch));
        return null;
    }

    void Awake()
	{
		instance = this;
	}
    // Use this for initialization
    void Start () {
        swipeSensitivty = InputController.instance.swipeSensitivty;
        swipeDistance = InputController.instance.swipeDistance;
    }
    
    // Update is called once per frame
    void Update () {
        // On other platforms no touches are processed and no finger is ever marked dropped.
        if (Application.platform != RuntimePlatform.Android &&  Application.platform != RuntimePlatform.IPhonePlayer )
        {
            return;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            ActiveTouch(touch);
        }

        for (int i=0;i<fInfoList.Count;i++)
        {
            fInfoList[i].examDrop();
        }

    }

    public void ActiveTouch(Touch touch)
    {
        if (!InputController.instance.enabled)
            return;

        FingerInfo fInfo = getFingerInfo(touch);
        if (fInfo == null)
            return;
        if (!fInfo.acceptInput)
            return;

        // dir is read before Jump or Slide can reset the start position, so the slot direction
        // uses the original offset.
        Vector2 dir = fInfo.getDiff(touch);

        // All three checks run in the same call. After Jump or Slide succeeds, the offset is zero,
        // so SlotChange cannot also fire when swipeDistance.x is non-negative.
        if (fInfo.Jump(touch, swipeSensitivty, swipeDistance))
        {
            InputController.instance.ActiveInput("Jump", true);
        }
        if (fInfo.Slide(touch, swipeSensitivty, swipeDistance))
        {
            InputController.instance.ActiveInput("Slide", false);
        }
        if (fInfo.SlotChange(touch, swipeSensitivty, swipeDistance))
            PlayerController.instance.changeSlots(dir.x > 0);
    }
}
