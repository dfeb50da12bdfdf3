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
        // An empty list returns zero. For three points at t = 0.5 the weights are 0.25, 0.5,
        // 0.25.
        float coefficient = 1;
        for (int i = 1; i <= pList.Count; i++)
        {
            // Each term is weighted by its binomial coefficient, so the weights sum to one.
            sum += pList[i - 1] * Mathf.Pow(t, i - 1) * Mathf.Pow(1 - t, pList.Count - i) * coefficient;
            coefficient = coefficient * (pList.Count - i) / i;
        }
        return sum;
    }

    public float getFloat(float t)
    {
        float sum = 0f;
        float coefficient = 1;
        for (int i = 1; i <= fList.Count; i++)
        {
            sum += fList[i - 1] * Mathf.Pow(t, i - 1) * Mathf.Pow(1 - t, fList.Count - i) * coefficient;
            coefficient = coefficient * (fList.Count - i) / i;
        }
        return sum;
    }
}
