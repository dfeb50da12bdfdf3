/*
 * Shakes the object by offsetting its local position along sine curves, then returns it to its
 * rest point. ShakeHor, ShakeVer, Shake and ShakeRandomRadius run shakeRator, whose step advances
 * by Amplitude each frame. ShakeRepeat runs a series of half-sine pulses that shrink toward zero.
 * Each entry point stops the running coroutine first. offX, offY and fromLocalPosition carry over
 * between runs, so an interrupted shake restarts from the rest point.
 */
using UnityEngine;
using System.Collections;

public class CameraHorShake : MonoBehaviour
{
    private float offX = 0 , offY = 0;

    /// <summary>
    /// Only the first instance to wake is kept; later ones leave the static unchanged.
    /// </summary>
    private static CameraHorShake chShake;

    private Vector3 fromLocalPosition;

    private bool isShaking;
    public bool IsShaking { get { return isShaking; } }

    public static CameraHorShake getMyHorShake(){ return chShake;}

    private void Awake()
    {
        if ( chShake != null )
            return;
        chShake = this;
    }

    private void Start()
    {}

    private void Update()
    {}

    public void ShakeHor( float maxRangeX , float Amplitude , float time )
    {
        StopAllCoroutines ();
        // Cleared here because a stopped coroutine never reaches its own reset.
        isShaking = false;
        StartCoroutine ( shakeRator ( maxRangeX , 0.0f , Amplitude , time ) );
    }

    public void ShakeVer( float maxRangeY , float Amplitude , float time )
    {
        StopAllCoroutines();
        isShaking = false;
        StartCoroutine( shakeRator( 0.0f , maxRangeY, Amplitude, time ) );
    }

    public void ShakeRepeat( float maxRangeX, float maxRangeY, float totalTime, int shockTime )
    {
        StopAllCoroutines();
        // An interrupted ShakeRepeat leaves the object displaced, so it first moves back to the
        // saved point. This is skipped while that point is the zero vector.
        if ( fromLocalPosition != Vector3.zero )
            transform.localPosition = fromLocalPosition;
        isShaking = false;
        StartCoroutine ( repeatProc ( maxRangeX , maxRangeY , totalTime , shockTime ) );
    }

    private IEnumerator repeatProc( float maxRangeX , float maxRangeY, float totalTime, int shockTime )
    {
        int preShockTime = 0;

        float preRangeX = maxRangeX;
        float preRangeY = maxRangeY;

        // Taken straight from the current position, without removing offX and offY as shakeRator
        // does.
        fromLocalPosition = transform.localPosition;
        while ( preShockTime < shockTime )
        {
            // Pulse k peaks at range * (1 - k / shockTime). For example, 4 pulses with range 2
            // peak at 2, 1.5, 1 and 0.5. A shockTime of 0 skips the loop.
            float lerpValue = (float) preShockTime / shockTime;

            maxRangeX = Mathf.Lerp ( preRangeX , 0 , lerpValue );

            maxRangeY = Mathf.Lerp ( preRangeY , 0 , lerpValue );

            float preOneShock = 0;
            // Each pulse lasts totalTime / shockTime seconds, one half-sine up and back down.
            float oneShockTime = totalTime / shockTime;
            while ( preOneShock < oneShockTime )
            {
                float shockLerp = preOneShock / oneShockTime;

                offX = maxRangeX * Mathf.Sin ( shockLerp * Mathf.PI );
                offY = maxRangeY * Mathf.Sin ( shockLerp * Mathf.PI );

                transform.localPosition = fromLocalPosition + new Vector3 ( offX , offY , 0 );

                preOneShock += Time.deltaTime;

                yield return null;
            }
            preShockTime++;
            yield return null;
        }

        offX = 0;
        offY = 0;
        transform.localPosition = fromLocalPosition;

        isShaking = false;
    }

    public void Shake( float maxRangeX , float maxRangeY , float Amplitude , float time )
    {
        StopAllCoroutines();
        isShaking = false;
        StartCoroutine(shakeRator(maxRangeX, maxRangeY, Amplitude, time));
    }

    public void ShakeRandomRadius( float radius , float Amplitude , float time )
    {
        StopAllCoroutines ();
        isShaking = false;
        float distX = Random.Range ( 0.0f , radius );
        // Picks a point on the quarter circle of that radius in the positive quadrant. For
        // example, radius 5 with distX 3 gives distY 4.
        float distY = Mathf.Sqrt ( radius * radius - distX * distX );
        StartCoroutine ( shakeRator ( distX , distY , Amplitude , time ) );
    }

    private IEnumerator shakeRator( float maxRangeX , float maxRangeY , float Amplitude , float time )
    {
        isShaking = true;
        float step = 0;

        // Removing the offset still applied from an interrupted shake recovers the rest point.
        fromLocalPosition = transform.localPosition - new Vector3 ( offX , offY , 0 );

        // Runs 2 * time / Amplitude frames regardless of frame length, giving time full sine
        // cycles. For example, time 1 with Amplitude 0.1 takes 20 frames for one back-and-forth.
        while ( step < time * 2 )
        {
            offX = maxRangeX * Mathf.Sin ( step * Mathf.PI );
            offY = maxRangeY * Mathf.Sin ( step * Mathf.PI );
            step += Amplitude;

            transform.localPosition = fromLocalPosition + new Vector3 ( offX , offY , 0 );
            yield return null;
        }

        offX = 0;
        offY = 0;
        transform.localPosition = fromLocalPosition;

        isShaking = false;
    }
}
