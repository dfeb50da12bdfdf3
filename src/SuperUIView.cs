/*
 * UIViewport subclass adding a background collider and a transform reference. Its context-menu
 * action has an empty body.
 */
using UnityEngine;

public class SuperUIView : UIViewport
{
    public Collider backGroundCollider;

    public Transform underTransform;

    [ContextMenu("设定范围")]
    public void SetSection()
    {
    }
}
