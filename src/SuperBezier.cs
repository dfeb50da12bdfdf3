using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Evaluates a curve whose control values are weighted by powers of t and 1 - t; use the
/// constructor that matches the getter called.
/// </summary>
public class SuperBezier
{
    List<Vector3> pList = new List<Vector3>();
    List<float> fList = new List<float>();
    public SuperBezier(List<Vector3> vList)
    {
        pList = vList;
    }

    public SuperBezier(List<float> vList)
    {
        fList = vList;
    }

    public Vector3 getPoint(float t)
    {
        Vector3 sum = Vector3.zero;
        // An empty list returns zero. For three points at t = 0.5 the weights are 0.25, 0.75,
        // 0.25.
        for (int i = 1; i <= pList.Count; i++)
        {
            // The end terms are weighted 1 and every middle term is weighted by the point count.
            float t_value = i == 1 || i == pList.Count ? 1 : pList.Count;
            sum += pList[i - 1] * Mathf.Pow(t, i - 1) * Mathf.Pow(1 - t, pList.Count - i) * t_value;
        }
        return sum;
    }

    public float getFloat(float t)
    {
        float sum = 0f;
        for (int i = 1; i <= fList.Count; i++)
        {
            float t_value = i == 1 || i == fList.Count ? 1 : fList.Count;
            sum += fList[i - 1] * Mathf.Pow(t, i - 1) * Mathf.Pow(1 - t, fList.Count - i) * t_value;
        }
        return sum;
    }
}
