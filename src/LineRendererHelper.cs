/*
 * Draws a short trail behind this object. While the renderer is enabled and the game is not
 * paused, each physics step pushes the current position onto the front of a point list and drops
 * the oldest point. Once disabled or paused, the trail shrinks by one point per step until it is
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineRendererHelper : MonoBehaviour
{

    LineRenderer lRenderer;

    List<Vector3> lVertPointList = new List<Vector3>();

    public int lrVertCount = 10;

    bool paused = false;

    void Start()
    {
        lRenderer = GetComponent<LineRenderer>();
        lRenderer.enabled = false;
        GameManager.instance.onPauseGame += new GameManager.PauseHandler(OnGamePause);
    }

    public void StartLineRenderer()
    {
        lRenderer.enabled = true;
    }

    public void StopLineRenderer()
    {
        lRenderer.enabled = false;
    }

    void OnGamePause(bool pause)
    {
        paused = pause;
    }

    void FixedUpdate()
    {
        if (!lRenderer.enabled || paused)
        {
            if (lVertPointList.Count != 0)
            {
                lVertPointList.RemoveAt(lVertPointList.Count - 1);
                FillVerts();
            }
            return;
        }

        // The check runs before the insert, so the list peaks at lrVertCount plus one points; with
        // 10, it holds 11.
        if (lVertPointList.Count > lrVertCount)
        {
            lVertPointList.RemoveAt(lVertPointList.Count - 1);
        }
        lVertPointList.Insert(0, transform.position);

        FillVerts();
    }

    public void FillVerts()
    {
        // Resizes the renderer to match the list, so removed points vanish from the line.
        lRenderer.SetVertexCount(lVertPointList.Count);

        for (int i = 0; i < lVertPointList.Count; i++)
        {
            lRenderer.SetPosition(i, lVertPointList[i]);
        }
    }
}
