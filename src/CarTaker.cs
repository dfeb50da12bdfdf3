/*
 * Lets the player board a car and leave it again. Once the player is found, Update boards an
 * unparented player whose position falls inside tubeRenderer's bounds. While the player is
 * parented, Update pins them at offVec and unloads them when the car's helper reports leaving the
 * tube. Boarding and leaving hand PlayerControllerHelper.instance between the player's helper and
 * the car's, copying speed limits and the current platform so movement continues. hasTaken stops a
 * second boarding, and leaving destroys the car.
 */
using UnityEngine;

public class CarTaker : MonoBehaviour
{
    public Vector3 offVec = Vector3.zero;

    public Renderer tubeRenderer;

    private bool hasTaken = false;

    private Transform playerTransform;
    private CarControllerHelper ccHelper;
    private Transform myTransform;

    private System.Collections.IEnumerator Start()
    {
        while ( !playerTransform )
        {
            playerTransform = PlayerController.instance.transform;
            yield return null;
        }
        myTransform = transform;
        ccHelper = GetComponent<CarControllerHelper>();
    }

    private void Update()
    {
        if ( !playerTransform )
            return;

        // transform and myTransform are the same object here.
        if ( playerTransform.parent == transform )
        {
            playerTransform.localPosition = offVec;
            playerTransform.localEulerAngles = Vector3.zero;

            if ( !ccHelper.InTheTube )
                getDownFromCar ();
        }
        else if ( !playerTransform.parent && !hasTaken && tubeRenderer )
        {
            // Renderer bounds are a world axis-aligned box, so the test is against that box, not
            // the mesh.
            if ( tubeRenderer.bounds.Contains ( playerTransform.position ) )
                takeUpFromRoad ();
        }
    }

    public void getDownFromCar()
    {
        if ( !playerTransform )
            return;

        playerTransform.parent = null;
        CameraController.instance.ExitTube();

        playerTransform.GetComponent<PlayerAnimation>().run ();

        // Read from the car's helper before GameOver is called on it.
        PlatformLink plink = PlayerControllerHelper.instance.CurrentPlatform;
        float smaxSpeed = PlayerControllerHelper.instance.maxSpeed;
        float sminSpeed = PlayerControllerHelper.instance.minSpeed;
        float psupSpeed = PlayerControllerHelper.instance.powerUpSpeed;
        PlayerControllerHelper.instance.GameOver ();
        PlayerControllerHelper.instance.enabled = false;

        // From here on, instance refers to the player's own helper again.
        PlayerControllerHelper.instance = playerTransform.GetComponent<PlayerControllerHelper> ();
        PlayerControllerHelper.instance.SetPlatform ( plink );
        PlayerControllerHelper.instance.FixSubDistance ();

        PlayerControllerHelper.instance.maxSpeed = smaxSpeed;
        PlayerControllerHelper.instance.minSpeed = sminSpeed;
        PlayerControllerHelper.instance.powerUpSpeed = psupSpeed;
        PlayerControllerHelper.instance.enabled = true;

        // Unsubscribed before the car is destroyed, so relive no longer calls into it.
        CharacterReliveListener.instance.rEvent -= Relive;

        // DestroyImmediate removes the car within this same call.
        DestroyImmediate(gameObject);
    }

    public void takeUpFromRoad()
    {
        if ( !playerTransform )
            return;

        // Placed using offVec in world axes; Update then holds offVec in the car's local axes.
        playerTransform.position = myTransform.position + offVec;
        playerTransform.rotation = myTransform.rotation;
        playerTransform.parent = myTransform;
        CameraController.instance.EnterTube ();

        playerTransform.GetComponent<PlayerAnimation>().idle ();
        // Disabled before the swap, so the player's own helper stops driving movement.
        PlayerControllerHelper.instance.enabled = false;

        float smaxSpeed = PlayerControllerHelper.instance.maxSpeed;
        float sminSpeed = PlayerControllerHelper.instance.minSpeed;
        float psupSpeed = PlayerControllerHelper.instance.powerUpSpeed;
        PlatformLink plink = PlayerControllerHelper.instance.CurrentPlatform;
        PlayerControllerHelper.instance = ccHelper;

        PlayerControllerHelper.instance.maxSpeed = smaxSpeed;
        PlayerControllerHelper.instance.minSpeed = sminSpeed;
        PlayerControllerHelper.instance.powerUpSpeed = psupSpeed;

        myTransform.parent = null;
        ccHelper.enabled = true;
        ccHelper.startGame ();
        // The car drives on from the piece it stands on, not the level's first one.
        ccHelper.SetPlatform ( plink );
        ccHelper.FixSubDistance ();
        GetComponent<PlayerAnimation> ().init ();
        GetComponent<PlayerAnimation> ().run ();

        CharacterReliveListener.instance.rEvent += Relive;

        // Together with the parent check above, this keeps the car from boarding the player twice.
        hasTaken = true;
    }

    public void Relive()
    {
        playerTransform.GetComponent<PlayerAnimation>().idle ();
    }
}
