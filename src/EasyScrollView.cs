/*
 * Moves its transform a signed distance along its own right axis over several frames, with x
 * clamped between positionMin and positionMax. When the move finishes, it reports through orgEnd.
 * needWait blocks any new move until the current one ends or reaches a bound.
 */
using UnityEngine;
using System.Collections;

public delegate void OnRangeEnd(float unitWidth);

public class EasyScrollView : MonoBehaviour
{
    //防止临界过度。
    bool needWait;

    [HideInInspector]
    public Vector3 positionMin, positionMax;

    //通知调用者。
    public event OnRangeEnd orgEnd;

    public bool isRanging { get { return needWait; } }

    void Start()
    {

    }

    void Update()
    {

    }

    //unitWidth 控制拖拽移动数量， t控制移动的时间。

    public void RangeLR(float unitWidth, float t)
	{
        // A call made while a move is running is dropped, so drags cannot stack.
        if (needWait) return;

        needWait = true;
        
        StartCoroutine(RangeProc(unitWidth, t, transform.right));
	}
    
    IEnumerator RangeProc(float unitWidth, float t, Vector3 direction)
    {
        //拖拽起始坐标
        Vector3 position = transform.position;
        
        // Step per pass: unitWidth 2, t 0.5 and fixedDeltaTime 0.02 give 0.08 per frame, with the
        // same sign as unitWidth.
        float range = unitWidth * Time.fixedDeltaTime / t;

        // unitWidth shrinks by one step each pass, so with 2 and 0.08 the loop runs 24 times and
        // leaves 0.08 for the final step below.
        while (Mathf.Abs(range) < Mathf.Abs(unitWidth))
        {
            while (Input.touchCount != 0) yield return null;

            bool canRange = true;

            position += direction * range;

            if (position.x <= positionMin.x || position.x >= positionMax.x)
            {
                position.x = Mathf.Clamp(position.x, positionMin.x, positionMax.x); canRange = false;
            }

            transform.position = position;

            unitWidth -= range;

            // Reaching a bound ends the move at once, and orgEnd is not raised.
            if (!canRange) { needWait = false; yield break; }

            yield return null;
        }
        position += direction * unitWidth; position.x = Mathf.Clamp(position.x, positionMin.x, positionMax.x); 
        
        transform.position = position;
        
        // orgEnd receives the leftover remainder, not the full width. The remainder keeps the sign
        // of the original width, so a listener can read the direction from it.
        if (orgEnd != null) orgEnd(unitWidth); 

        needWait = false;
    }
}
