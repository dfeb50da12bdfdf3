/*
 * Flies a collected coin across the screen toward a target point from InSceneItemList, then
 * credits and destroys it. The coin moves in screen space along a straight line, bent sideways by
 * a sine arc of random size. It is placed back into the world through the main camera at its
 * original depth. Without InSceneItemList, the coin is credited at once.
 */
using UnityEngine;
using System.Collections;

public class CoinCameraListener : MonoBehaviour
{
    private Camera mainCam;

    public static CoinCameraListener instance;

    public float maxRange = 5.0f;
    public float lerpDur = 1.0f;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        mainCam = Camera.main;
    }

    public void SlerpToTargetCoinPoint( GameObject coinObject , int coinValue )
    {
        // This object's own camera takes on the main camera's field of view.
        camera.fieldOfView = mainCam.fieldOfView;
        if ( !InSceneItemList.instance )
        {
            CoinCollect ( coinObject , coinValue );
            return;
        }

        // The z of a screen point is depth from the main camera; keeping it makes
        // ScreenToWorldPoint return the coin at the same distance.
        Vector3 screenPoint = mainCam.WorldToScreenPoint ( coinObject.transform.position );

        StartCoroutine ( slerpToTargetPointProc ( coinObject , screenPoint , coinValue ) );
    }

    private IEnumerator slerpToTargetPointProc( GameObject coinObject , Vector3 screenPoint , int coinValue )
    {
        Vector3 targetScreenPoint = InSceneItemList.instance.getTargetScreenPoint ();

        float dotX = 1;
        // The sign picks which side the arc bends to, and the size is its peak sideways distance
        // in screen units.
        float range = Random.Range ( -maxRange , maxRange );

        targetScreenPoint.z = screenPoint.z;
        Vector3 direction = ( targetScreenPoint - screenPoint );

        Vector3 normal = Vector3.zero;
        float dotY = 0;
        if ( direction.y != 0 )
        {
            // With dotX fixed at 1, dotY makes the normal perpendicular to the direction. For
            // example, direction (3, 6) gives dotY -0.5 and normal (1, -0.5), since 3 - 3 = 0.
            dotY = -( direction.x * dotX ) / direction.y;
            normal = new Vector3 ( dotX , dotY , 0 );
            normal.Normalize ();
        }

        float preTime = 0;
        while ( preTime < lerpDur )
        {
            float lerpValue = preTime / lerpDur;

            Vector3 currentScreenPoint = Vector3.Lerp ( screenPoint , targetScreenPoint , lerpValue );
            if ( normal != Vector3.zero )
                currentScreenPoint += normal * range * Mathf.Sin ( lerpValue * Mathf.PI );

            // A coin destroyed elsewhere mid-flight is still credited, but no icon click follows.
            if ( !coinObject )
            {
                GameManager.instance.coinCollected(coinValue);
                yield break;
            }
            coinObject.transform.position = mainCam.ScreenToWorldPoint ( currentScreenPoint );

            // Advances by the fixed step once per rendered frame, so the flight lasts lerpDur /
            // fixedDeltaTime frames. For example, 1 / 0.02 gives 50 frames.
            preTime += Time.fixedDeltaTime;
            yield return null;
        }

        CoinCollect ( coinObject , coinValue );
        if ( InSceneItemList.instance && InSceneItemList.instance.goldIcon )
            InSceneItemList.instance.goldIcon.btnClicked();
    }

    public void CoinCollect( GameObject coinObject , int coinValue )
    {
        GameManager.instance.coinCollected ( coinValue );
        Destroy ( coinObject );
    }
}
