/*
 * Start waits frame by frame until PlayingCameraAdjust.getMyCameraAdjust returns a live instance,
 * then finishes.
 */
using UnityEngine;
using System.Collections;

public class FullScreenCover : MonoBehaviour
{
    public Transform fullScreenTransform;
    PlayingCameraAdjust pcAdjust
    {
        get
        {
            return PlayingCameraAdjust.getMyCameraAdjust();
        }
    }
    IEnumerator Start()
    {
        while (!pcAdjust)
        {
            yield return null;
        }
    }
}
