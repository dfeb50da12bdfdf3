/*
 * Holds references to a character's rig points and attachment prefabs, and publishes the most
 * recently awakened component as a static instance. When play starts outside the character
 * selection scene, it shows or hides the wing from a stored per-character value. In the editor,
 * Update copies the inspector offsets into the hair and wing listeners. Two context menu commands
 * spawn preview copies of the prefabs under their anchor points.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BodyPartTransforms : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several components in a scene the last one to wake is the one
    /// published.
    /// </summary>
    public static BodyPartTransforms instance;

    public string refferKey = "BloodCharacter";

    public Transform handTransform;
    public Transform CameraPoint;
    public Transform FXPoint;
    public Transform Hips;
    public Transform Foot;
    public Transform WingPoint;
    public Transform HairPoint;
    public GameObject HairPrefab;
    public GameObject WingPrefab;

    public GameObject hair;
    public GameObject wing;

    public Transform flyOnCameraPoint;
    public Transform takePlaneCameraPoint;
    public Transform planeSpeedUpPoint;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // ExecuteInEditMode makes Start run in the editor too, so the isPlaying check keeps the
        // PlayerPrefs lookup to play mode. It is also skipped whenever a
        // CharacterSelectionSceneryListener instance exists.
        if ( Application.isPlaying && !CharacterSelectionSceneryListener.instance )
        {
            updateWingState ( DataManager.instance.getSelectedCharacter () );
        }
    }

    public void updateWingState( int currentIndex )
    {
        // The key is refferKey followed by the index, for example "BloodCharacter3". A missing key
        // reads as 0, which hides the wing; only a stored 5 shows it. wing has to be assigned
        // before this runs.
        int reallyCharacterState = PlayerPrefs.GetInt ( refferKey + currentIndex , 0 );
        if ( reallyCharacterState == 5 )
        {
            wing.SetActive ( true );
        }
        else
        {
            wing.SetActive ( false );
        }
    }

    public Vector3 hairLocalPosition = Vector3.zero;
    public Vector3 hairLocalEulerAngles = Vector3.zero;
    public Vector3 wingLocalPosition = Vector3.zero;
    public Vector3 wingLocalEulerAngles = Vector3.zero;
    private void Update()
    {
        // With ExecuteInEditMode, Update also runs while editing; returning in play mode means the
        // offsets are pushed only in the editor.
        if ( Application.isPlaying )
            return;

        if ( !hair || !HairPoint )
            return;
        // Requires hair to carry a HairLocalPosition_Listener component.
        HairLocalPosition_Listener hairListener = hair.GetComponent<HairLocalPosition_Listener> ();
        hairListener.localPosition = hairLocalPosition;
        hairListener.localEulerAngles = hairLocalEulerAngles;

        // A missing wing or WingPoint skips only the wing part, because the hair values above have
        // already been written.
        if ( !wing || !WingPoint )
            return;
        HairLocalPosition_Listener wingListener = wing.GetComponent<HairLocalPosition_Listener> ();
        wingListener.localPosition = wingLocalPosition;
        wingListener.localEulerAngles = wingLocalEulerAngles;
    }

    [ContextMenu("预览头发")]
    public void PreviewHair()
    {
        if ( !HairPoint || !HairPrefab )
            return;

        // Each call instantiates another copy, and hair then refers to the newest one.
        hair = Instantiate ( HairPrefab ) as GameObject;
        hair.transform.parent = HairPoint;
    }



    [ContextMenu("预览翅膀")]
    public void PrefabWing()
    {
        if ( !WingPoint || !WingPrefab )
            return;

        wing = Instantiate ( WingPrefab ) as GameObject;
        // Setting parent keeps the world position, so the copy keeps the prefab's world placement
        // instead of snapping onto WingPoint.
        wing.transform.parent = WingPoint;
    }
}
