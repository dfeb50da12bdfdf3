/*
 * Places a set of camera points around a character for the current resolution and, in edit mode,
 * lets the scene camera preview them. CameraFocus resets each configured point to
 * defaultCameraPoint's pose, orbits it around sonPoint by the resolution's angle and then adds
 * local offsets; play mode runs it once from Start, edit mode every Update. In edit mode, Start
 * records the camera's field of view and the character position, Update moves Camera.main onto
 * focusingTransform after saving its pose in a marker object, and OnDestroy puts the camera back.
 * Context-menu methods build the base point and the orbit pivot.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CharacterConfig : MonoBehaviour
{
    public CameraPointsConfig[] cpConfigs;
    public Transform defaultCameraPoint;
    public Transform sonPoint;
    private float raycastDistance;
    private float defaultFieldOfView;
    public Transform focusingTransform;
    /// <summary>
    /// Set in Awake, so the last component to wake owns it.
    /// </summary>
    public static CharacterConfig instance;
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Matches configs by camera point name and uses executeRes as last set by CameraFocus;
    /// defaultValue is returned only when no name matches.
    /// </summary>
    public float getFieldOfView(string refferName,float defaultValue = 60)
    {
        for(int i = 0;i<cpConfigs.Length;i++)
        {
            if(cpConfigs[i].cameraPoint.name == refferName)
            {
                return cpConfigs[i].getFieldOfView(executeRes);
            }
        }
        return defaultValue;
    }
    //|-编辑模式
    Vector3 prePosition;
    GameObject preViewObject;
    void Start()
    {
        if (Application.isPlaying)
        {
            CameraFocus();
            return;
        }
        // Recorded only outside play mode; OnDestroy restores this value.
        defaultFieldOfView = Camera.main.fieldOfView;
        prePosition = transform.position;
    }
    public void reInit()
    {
        // Returns the character to the position recorded by edit-mode Start.
        transform.position = prePosition;
    }
    void Update()
    {
        if (Application.isPlaying)
        {
            return;
        }
        // CameraFocus needs both the base pose and the pivot.
        if (defaultCameraPoint == null || sonPoint == null)
        {
            return;
        }
        CameraFocus();
        if (focusingTransform == null)
        {
            return;
        }
        // The camera's pose is saved in a marker object before the takeover, so OnDestroy can
        // restore it and remove the marker.
        if (GameObject.Find("MainCam_StartPoint") == null)
        {
            GameObject startPoint = new GameObject("MainCam_StartPoint");
            startPoint.transform.position = Camera.main.transform.position;
            startPoint.transform.rotation = Camera.main.transform.rotation;
        }
        Camera.main.transform.position = focusingTransform.position;
        Camera.main.transform.rotation = focusingTransform.rotation;
        Camera.main.fieldOfView = getFieldOfView(focusingTransform.name);
    }
    public int testResWidth = 640;
    public int testResHeight = 1136;
    [ContextMenu("以该分辨率模拟运行")]
    public void executeAsThisResulution()
    {
        // Stores the test size where CameraFocus reads it while playing inside the editor, then
        // re-initialises static state.
        MenuLoader.simulationRes = new Resolution();
        MenuLoader.simulationRes.width = testResWidth;
        MenuLoader.simulationRes.height = testResHeight;
        GameManager.instance.InitAllStaticMembers();
    }
    
    Resolution executeRes;
    public void CameraFocus()
    {
        // Resolution source: the inspector test size in edit mode, the simulated size when playing
        // in the editor, and the real screen on devices.
        if(!Application.isPlaying)
        {
            executeRes = new Resolution();
            executeRes.width = testResWidth;
            executeRes.height = testResHeight;
        }else if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            executeRes = MenuLoader.simulationRes;
        }else
        {
            executeRes = Screen.currentResolution;
        }
        for (int i = 0; i < cpConfigs.Length; i++)
        {
            if (cpConfigs[i].cameraPoint == null)
            {
                continue;
            }
            // Resetting to the base pose first keeps offsets from piling up across repeated calls
            // such as every edit-mode Update.
            cpConfigs[i].cameraPoint.position = defaultCameraPoint.position;
            cpConfigs[i].cameraPoint.rotation = defaultCameraPoint.rotation;
            float angle = cpConfigs[i].getAngle(executeRes);
            Vector3 offPosition = cpConfigs[i].getOffPosition(executeRes);
            Vector3 offAngle = cpConfigs[i].getOffAngle(executeRes);
            // Orbits about the base point's right axis through the pivot, e.g. an angle of 30
            // swings the point 30 degrees along the arc around sonPoint; the offsets are then
            // added in the parent's local space.
            cpConfigs[i].cameraPoint.RotateAround(sonPoint.position, defaultCameraPoint.right, angle);
            cpConfigs[i].cameraPoint.localPosition += offPosition;
            cpConfigs[i].cameraPoint.localEulerAngles += offAngle;
        }
    }
    void OnDestroy()
    {
        if (Application.isPlaying)
        {
            return;
        }
        if (GameObject.Find("MainCam_StartPoint") != null)
        {
            Camera.main.fieldOfView = defaultFieldOfView;
            Camera.main.transform.position = GameObject.Find("MainCam_StartPoint").transform.position;
            Camera.main.transform.rotation = GameObject.Find("MainCam_StartPoint").transform.rotation;
            DestroyImmediate(GameObject.Find("MainCam_StartPoint"));
            focusingTransform = null;
        }
    }
    [ContextMenu("创建基础定位点")]
    public void Create()
    {
        if (defaultCameraPoint)
        {
            Debug.LogError("已经有基础定位点了");
            return;
        }
        GameObject go = new GameObject("CameraPoint");
        go.transform.parent = transform;
        // The base point takes its local pose from values recorded by MonoRecordListener; a zero
        // vector is treated as nothing recorded.
        MonoRecordListener mrl = MonoRecordListener.getMyListener();
        go.transform.localPosition = mrl.getVector(go, "localPosition");
        go.transform.localEulerAngles = mrl.getVector(go, "localEulerAngles");

        if(go.transform.localPosition == Vector3.zero)
        {
            Debug.LogError("请先运行一次");
            DestroyImmediate(go);
            return;
        }
        if(go.transform.localEulerAngles == Vector3.zero)
        {
            Debug.LogError("请先运行一次");
            DestroyImmediate(go);
            return;
        }
        go.name += "_Tmp";
        defaultCameraPoint = go.transform;
    }

    [ContextMenu("创建ViewPoint")]
    public void CreateViewPoint()
    {
        if (!defaultCameraPoint)
        {
            Debug.LogError("先创建基础定位点了");
            return;
        }
        // A plane through the character origin, spanned by its right and up axes.
        Plane dummy = new Plane(transform.position, transform.position + transform.right, 
            transform.position + transform.up);
        Ray ray = new Ray(defaultCameraPoint.position, defaultCameraPoint.forward);
        // Plane.Raycast gives false when the base point's forward ray is parallel to the plane or
        // points away from it; otherwise raycastDistance is where the pivot goes.
        if (!dummy.Raycast(ray, out raycastDistance))
        {
            Debug.Log("基础瞭望点不能和角色下方向平行");
            return;
        }
        GameObject go = new GameObject("ViewPoint");
        go.transform.parent = transform;
        go.transform.position = defaultCameraPoint.position + defaultCameraPoint.forward * raycastDistance;
        sonPoint = go.transform;
    }
    [ContextMenu("登机")]
    public void ClimbUpThePlane()
    {
        // Does nothing when the scene has no PlaneListener.
        PlaneListener pListener = FindObjectOfType<PlaneListener>();
        if (!pListener)
        {
            return;
        }
        pListener.takeThePlane();
    }
}
