/*
 * Shows a power-up's remaining time on an in-scene icon. copyAnimInfo claims an idle icon, loads
 * the power-up's animation and starts lerpToTargetPoint. That coroutine slides the icon in, then
 * shakes and flashes it while PlayerPowerUpListener reports time left. Finally it slides the icon
 * back and calls EndUse to return it to InSceneItemTimeList.
 */
using UnityEngine;
using System.Collections;

public class Inscene_Item_TimeListener : PurchaseButton
{
    public UISprite missingTimeTip;
    public UISprite flashEdgeLight;

    public float transitionInTime = 0.25f;
    public float transitionOutTime = 0.25f;
    public float flashRate = 0.25f;

    private bool inUsing;
    private bool atTargetPoint;

    protected PowerUpTypes bindPuTypes = PowerUpTypes.None;

    private CameraHorShake chShake
    {
        get
        {
            return uiTexture.GetComponent<CameraHorShake>();
        }
    }

    public bool isUsing
    {
        get
        {
            return inUsing;
        }
    }

    public bool hasReachedTarget
    {
        get
        {
            return atTargetPoint;
        }
    }

    private PlayerPowerUpListener ppuListener
    {
        get
        {
            return PlayerPowerUpListener.instance;
        }
    }

    public void copyAnimInfo(powerUpTipInfo putInfo, Vector3 targetPoint)
    {
        if (inUsing)
        {
            return;
        }
        inUsing = true;

        folderPath = putInfo.folderPath;
        animSeriaze = putInfo.seriazeNames;
        // Reruns the inherited Start coroutine after folderPath and animSeriaze have been
        // replaced.
        StartCoroutine(Start());

        flashEdgeLight.alpha = 0.0f;

        StartCoroutine(lerpToTargetPoint(targetPoint, putInfo.puTypes));
    }

    public bool isActivePowerUp(PowerUpTypes pTypes)
    {
        return bindPuTypes == pTypes;
    }

    IEnumerator lerpToTargetPoint(Vector3 targetPoint, PowerUpTypes pTypes)
    {
        while (!ppuListener)
        {
            yield return null;
        }
        bindPuTypes = pTypes;

        float msTimePercent = ppuListener.mtPercent(pTypes);
        // A power-up with no time left skips all animation and frees the icon at once.
        if (msTimePercent == 0.0f)
        {
            EndUse();
            yield break;
        }

        Vector3 pos = transform.position;

        pos.y = targetPoint.y;
        Vector3 fromPoint = pos;

        missingTimeTip.fillAmount = 1.0f;

        float preTime = 0.0f;
        while (preTime < transitionInTime)
        {
            float lerpValue = preTime / transitionInTime;
            // Each step lerps from the already moved pos, so the motion eases, and the first step
            // has lerpValue 0. Time advances by Time.fixedDeltaTime each frame, so with 0.02 the
            // 0.25 s slide lasts 13 frames at any frame rate.
            pos = Vector3.Lerp(pos, targetPoint, lerpValue);
            transform.position = pos;

            preTime += Time.fixedDeltaTime;
            yield return null;
        }
        atTargetPoint = true;
        transform.position = targetPoint;

        float currentRate = 0.0f;
        while (msTimePercent > 0.0f)
        {
            if (chShake && !chShake.IsShaking)
            {
                ValidDatas vd = ValidDatas.instance;
                float radius = vd.ITEM_ICON_shakeRadius;
                float amplitude = vd.ITEM_ICON_amplitude;
                float time = vd.ITEM_ICON_time;
                chShake.ShakeRandomRadius(radius, amplitude, time);
            }

            currentRate += flashRate;
            // The sine of a rising angle makes the edge light pulse; with flashRate 0.25 one full
            // cycle takes about 25 frames.
            flashEdgeLight.alpha = Mathf.Sin(currentRate);

            msTimePercent = ppuListener.mtPercent(pTypes);
            missingTimeTip.fillAmount = msTimePercent;
            yield return null;
        }

        flashEdgeLight.alpha = 0.0f;
        missingTimeTip.fillAmount = 0.0f;

        // fromPoint took the target's y, so the icon returns to its original x while keeping the
        // target's y and z.
        targetPoint.x = fromPoint.x;
        preTime = 0.0f;
        while (preTime < transitionOutTime)
        {
            float lerpValue = preTime / transitionOutTime;
            pos = Vector3.Lerp(pos, targetPoint, lerpValue);
            transform.position = pos;

            preTime += Time.fixedDeltaTime;
            yield return null;
        }

        EndUse();
    }

    /// <summary>
    /// Resets the binding so that isActivePowerUp and hasReachedTarget turn false and copyAnimInfo
    /// accepts the icon again, then hands the icon back to the list.
    /// </summary>
    public void EndUse()
    {
        bindPuTypes = PowerUpTypes.None;
        atTargetPoint = false;
        inUsing = false;

        InSceneItemTimeList.instance.EndUse(this);
    }
}
