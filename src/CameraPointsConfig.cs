/*
 * Stores a camera point's pose settings and returns, for a given screen resolution, either a
 * matching resolution-specific override or the defaults. Each getter calls getResBindInfo and
 * falls back to its own default field when no entry in rbInfos matches.
 */
using UnityEngine;

[System.Serializable]
public class CameraPointsConfig
{
    public Transform cameraPoint;
    [Range(-360, 360)]
    public float defaultAngle;
    public Vector3 defaultOffPosition;
    public Vector3 defaultOffAngle;
    [Range(0, 180)]
    public float defaultFieldOfView = 60;
    public resolutionBindInfo[] rbInfos;
    public resolutionBindInfo getResBindInfo(Resolution res)
    {
        // Returns the first entry that matches, so a later duplicate entry for the same size is
        // never used; with no match the caller gets null.
        for (int i = 0; i < rbInfos.Length; i++)
        {
            // The resolution is divided by MenuLoader.currentRate before comparison, e.g. with a
            // rate of 2 a 1536x2048 screen is compared as 768x1024.
            bool valid_W = rbInfos[i].bundleResWidth == res.width / MenuLoader.currentRate;
            bool valid_H = rbInfos[i].bundleResHeight == res.height / MenuLoader.currentRate;
            if (valid_W && valid_H)
            {
                return rbInfos[i];
            }
        }
        return null;
    }
    public float getAngle(Resolution res)
    {
        resolutionBindInfo resInfo = getResBindInfo(res);
        if (resInfo == null)
        {
            return defaultAngle;
        }
        return resInfo.bundleAngle;
    }
    public Vector3 getOffPosition(Resolution res)
    {
        resolutionBindInfo resInfo = getResBindInfo(res);
        if (resInfo == null)
        {
            return defaultOffPosition;
        }
        return resInfo.bundleOffPosition;
    }
    public Vector3 getOffAngle(Resolution res)
    {
        resolutionBindInfo resInfo = getResBindInfo(res);
        if (resInfo == null)
        {
            return defaultOffAngle;
        }
        return resInfo.bundleOffAngle;
    }
    public float getFieldOfView(Resolution res)
    {
        resolutionBindInfo resInfo = getResBindInfo(res);
        if (resInfo == null)
        {
            return defaultFieldOfView;
        }
        return resInfo.bundleFieldOfView;
    }
}

/// <summary>
/// One resolution override; the 768x1024 and 60 values are only the initial values for new
/// inspector entries.
/// </summary>
[System.Serializable]
public class resolutionBindInfo
{
    public int bundleResWidth = 768;
    public int bundleResHeight = 1024;
    [Range(-360, 360)]
    public float bundleAngle;
    public Vector3 bundleOffPosition;
    public Vector3 bundleOffAngle;
    [Range(0, 180)]
    public float bundleFieldOfView = 60;
}
