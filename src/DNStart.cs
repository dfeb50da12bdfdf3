/*
 * Starts a level from this object's PlatformLink. It shows backColor as the camera background,
 * waits for the player helper, snaps the player onto the link's nearest walk guide point and sets
 * the start index there. Once GameManager reports the game active, it restores the background and
 * starts the camera, player, helper and chase controller if present. Input is started only after
 * training. The nearest-point methods are linear searches over walkGuidarPoints by straight-line
 * distance.
 */
using UnityEngine;
using System.Collections;

public class DNStart : MonoBehaviour
{
    public Color backColor = Color.black;

    private PlatformLink pLink;
    public PlatformLink defaultPlatformLink { get { return pLink; } }

    public static DNStart instance;

    private PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    private void Awake()
    {
        instance = this;
    }

    private IEnumerator Start()
    {
        Color gameColor = Camera.main.backgroundColor;
        Camera.main.backgroundColor = backColor;

        while ( !pcHelper )
            yield return null;

        pLink = gameObject.GetComponent<PlatformLink>();

        Transform nearestPoint = getNearestPoint ( pcHelper.transform );
        pcHelper.transform.position = nearestPoint.position;
        // The player's forward becomes the point's up axis, and its up becomes the point's
        // forward.
        pcHelper.transform.rotation = Quaternion.LookRotation ( nearestPoint.up , nearestPoint.forward );
        pLink.setStartIndex ( nearestPoint );

        while ( !GameManager.instance.isGameActive() )
            yield return null;

        // The background stays at backColor until the game is active.
        Camera.main.backgroundColor = gameColor;

        // Without completed training, input is not started here.
        if ( TrainManager.instance.hasTrained )
            InputController.instance.startGame();

        CameraController.instance.startGame( false );
        PlayerController.instance.startGame();
        PlayerControllerHelper.instance.startGame();
        if(ChaseController.instance != null)
            ChaseController.instance.startGame();
    }

    public Transform getNearestPoint( Transform sourceTransform )
    {
        float nearestDist = 0;
        int nearestIndex = 0;
        // The i == 0 test seeds the search with the first point, and ties keep the earlier index.
        // The list needs at least one point for the lookup after the loop.
        for ( int i = 0; i < pLink.walkGuidarPoints.Count; i++ )
        {
            float tempDist = Vector3.Distance ( pLink.walkGuidarPoints[i].position , sourceTransform.position );
            if ( i == 0 || tempDist < nearestDist )
            {
                nearestDist = tempDist;
                nearestIndex = i;
            }
        }

        return pLink.walkGuidarPoints[nearestIndex];
    }

    /// <summary>
    /// Same search as above, over a given link instead of this one.
    /// </summary>
    public Transform getNearestPoint( Transform sourceTransform, PlatformLink targetLink )
    {
        float nearestDist = 0;
        int nearestIndex = 0;
        for ( int i = 0; i < targetLink.walkGuidarPoints.Count; i++ )
        {
            float tempDist = Vector3.Distance ( targetLink.walkGuidarPoints[i].position , sourceTransform.position );
            if ( i == 0 || tempDist < nearestDist )
            {
                nearestDist = tempDist;
                nearestIndex = i;
            }
        }

        return targetLink.walkGuidarPoints[nearestIndex];
    }

    /// <summary>
    /// Same search again, returning the index instead of the transform.
    /// </summary>
    public int getNearestIndex( Transform sourceTransform, PlatformLink targetLink )
    {
        float nearestDist = 0;
        int nearestIndex = 0;
        for ( int i = 0; i < targetLink.walkGuidarPoints.Count; i++ )
        {
            float tempDist = Vector3.Distance ( targetLink.walkGuidarPoints[i].position , sourceTransform.position );
            if ( i == 0 || tempDist < nearestDist )
            {
                nearestDist = tempDist;
                nearestIndex = i;
            }
        }

        return nearestIndex;
    }
}
