/*
 * Edit-mode tool that places a run of objects along a PlatformLink path, with AITemplate supplying
 * the motion state. ExecuteInit sets the platform, start distance and jump speed, and turns on
 * position selection. While selecting, Update clamps horMovement and fromIndex, and Focus moves
 * this object and a sample instance onto the chosen walk point. put_OK parents the sample under
 * the platform, optionally starts a jump, then places putCount - 1 more copies, each after a
 * FectchNext call.
 */
using UnityEngine;
[ExecuteInEditMode]
public class VisibleCoinPut : AITemplate
{
    public PlatformLink coinLink;
    public GameObject sampler;
    public float preView_Height = 1;
    public float maxRange = 2f;
    private GameObject this_Sampler;
    public float horMovement;
    public int fromIndex;
    public int putCount = 5;
    public bool jumpPut = false;
    bool selectPosition = false;
    void Start()
    {

    }
    public void Init()
    {
        currentPlatform = coinLink;
        // For example, fromIndex 10 with a pointStep of 0.5 gives a subDistance of 5.
        subDistance = fromIndex * currentPlatform.pointStep;
        // Time to the jump apex is sqrt(2h/g), and launch speed is g times that, e.g. h 2 and g
        // 9.8 give about 0.639 s and 6.26.
        maxHeightTime = Mathf.Sqrt(2 * jumpHeight / gravity);
        startSpeed = gravity * maxHeightTime;
        selectPosition = true;

    }
    public void Focus()
    {
        offHeight = preView_Height;
        Transform tr = currentPlatform.walkGuidarPoints[fromIndex];
        // Raised by offHeight along the point's forward axis and shifted sideways along its right
        // axis; the pose faces the point's up.
        transform.position = tr.position + tr.forward * offHeight - tr.right * horizontalMove;
        transform.rotation = Quaternion.LookRotation(tr.up, tr.forward);
        putSampler();
    }
    public void putSampler()
    {
        // One sample instance is reused until put_OK releases it.
        if (!this_Sampler)
        {
            this_Sampler = Instantiate(sampler) as GameObject;
        }
        this_Sampler.transform.position = transform.position;
        this_Sampler.transform.rotation = transform.rotation;
    }
    #region 编辑器模式
    public void Update()
    {
        if (Application.isPlaying)
        {
            return;
        }
        if (!selectPosition||!coinLink || !sampler)
        {
            return;
        }
        horMovement = Mathf.Clamp(horMovement, -maxRange, maxRange);
        horizontalMove = horMovement;
        // Keeps the index on the path, e.g. 12 walk points allow 0 to 11.
        fromIndex = Mathf.Clamp(fromIndex, 0, coinLink.walkGuidarPoints.Count - 1);
        Focus();
    }
    [ContextMenu("初始化")]
    public void ExecuteInit()
    {
        if(!coinLink || !sampler)
        {
            Debug.LogError("请先指定地形组件和要放置的物体");
            return;
        }
        DeleteSampler();
        Init();
    }
    [ContextMenu("删除")]
    public void DeleteSampler()
    {
        if (this_Sampler && this_Sampler)
        {
            DestroyImmediate(this_Sampler);
            this_Sampler = null;
        }
    }
    [ContextMenu("确认放置")]
    public void put_OK()
    {
        if (!coinLink || !sampler)
        {
            Debug.LogError("请先指定地形组件和要放置的物体");
            return;
        }
        if (!this_Sampler)
        {
            Debug.LogError("请先初始化");
            return;
        }
        selectPosition = false;
        this_Sampler.transform.parent = coinLink.transform;
        // Clearing the reference detaches the placed object, so putSampler creates a fresh
        // instance next time.
        this_Sampler = null;
        isJumping = false;
        if (jumpPut)
        {
            Jump();
        }
        // The first object is already placed, so putCount 5 adds four more; putCount 1 or less
        // adds none.
        for (int i = 0; i < putCount - 1; i++)
        {
            FectchNext();
            putSampler();
            this_Sampler.transform.parent = coinLink.transform;
            this_Sampler = null;
        }
    }
    #endregion
}
