/*
 * Shows the character-selection preview. In the editor (ExecuteInEditMode), Start copies the
 * camera and player transforms into the serialized fields, and Update pushes those fields back
 * onto the transforms, the main camera and a spawned preview clone. In play mode, Start saves the
 * main camera's pose and moves the camera to the selection viewpoint. It then spawns the selected
 * character prefab, and LateUpdate spins it by horizontal drag inside the touch rect. OnDestroy
 * restores the saved camera pose. The shown index wraps modulo the character count, and it is
 * written to DataManager or itemManager only when SaveCharacterIndex or GotoLevelUpMenu is called.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Camera setup for one bundle resolution; getCCInfo picks an entry by matching the screen size.
/// </summary>
[System.Serializable]
public class cameraConfigInfo {
    public Vector3 cameraPosition;
    public Vector3 cameraAngles;

    public int bundleResWidth = 768;
    public int bundleResHeight = 1024;

    [Range(0,180)]
    public float fieldOfView = 60.0f;
}

[ExecuteInEditMode]
public class CharacterSelectionSceneryListener : MonoBehaviour {

    public static CharacterSelectionSceneryListener instance;

    public GameObject selectionEffect;
    public GameObject defaultPreviewPlayer;
    public Vector3 cameraPosition, cameraAngles;
    public Vector3 playerPosition, playerAngles;
    public Vector3 characterLocalScale = new Vector3(1.0f,1.0f,1.0f);
    [Range(0,180)]
    public float fieldOfView = 60.0f;

    public float sensitiveAngle = 0.1f;

    public cameraConfigInfo[] ccInfos;
  
    public Transform playerTransform;
    public Transform cameraTransform;
    protected Vector3 preCameraPos;
    protected Quaternion preCameraRot;
    protected float preFieldOfView;
    protected int currentIndex;
    protected GameObject currentCharacter;
    protected Vector3 preMousePosition;

    /// <summary>
    /// Returns the first entry whose bundle size equals the screen size divided by
    /// MenuLoader.currentRate, or null when none matches; for example, a 1536x2048 screen at rate 2
    /// matches the 768x1024 defaults.
    /// </summary>
    public cameraConfigInfo getCCInfo(Resolution res) {

        for(int i=0;i<ccInfos.Length;++i) {
            bool widthReady = ccInfos[i].bundleResWidth == res.width/MenuLoader.currentRate;
            bool heightReady = ccInfos[i].bundleResHeight == res.height/MenuLoader.currentRate;

            if(widthReady && heightReady) {
                return ccInfos[i];
            }
        }

        return null;
    }

    // Use this for initialization
    void Awake() {
        instance = this;
    }

    void Start() {

        // Capturing the scene transforms first means the edit-mode Update starts from where they
        // already are instead of snapping them to stale field values.
        if(!Application.isPlaying) {
            cameraPosition = cameraTransform.position;
            cameraAngles = cameraTransform.eulerAngles;
            playerPosition = playerTransform.position;
            playerAngles = playerTransform.eulerAngles;
            
            return;
        }

        if(ThemePanelListener.themePanel) {
            ThemePanelListener.themePanel.alpha = 0;
        }

        // CameraController is disabled so it doesn't drive the main camera away from the selection
        // viewpoint set just below.
        CameraController.instance.enabled = false;
        preCameraPos = Camera.main.transform.position;
        preCameraRot = Camera.main.transform.rotation;
        preFieldOfView = Camera.main.fieldOfView;
        Camera.main.transform.position = cameraTransform.position;
        Camera.main.transform.rotation = cameraTransform.rotation;
        Camera.main.fieldOfView = fieldOfView;

        currentIndex = DataManager.instance.getSelectedCharacter();
        UpdateCharacter();

        MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("CharacterSelectionNew");
    }

    protected void Update() {
        if(!Application.isPlaying) {
            // The edit-mode sync runs only after PreviewCharacter has spawned an instance, found
            // by Unity's "(Clone)" name suffix.
            GameObject previewPlayer = GameObject.Find(defaultPreviewPlayer.name+"(Clone)");

            if(previewPlayer) {
                cameraTransform.position = cameraPosition;
                cameraTransform.eulerAngles = cameraAngles;
                playerTransform.position = playerPosition;
                playerTransform.eulerAngles = playerAngles;

                Camera.main.transform.position = cameraTransform.position;
                Camera.main.transform.rotation = cameraTransform.rotation;
                Camera.main.fieldOfView = fieldOfView;

                previewPlayer.transform.position = playerTransform.position;
                previewPlayer.transform.rotation = playerTransform.rotation;
                previewPlayer.transform.localScale = characterLocalScale;
            }
        }
    }

    protected NewCharacterSelectionListener ncsListener {
        get {
            return NewCharacterSelectionListener.instance;
        }
    }

    public bool InTouchRect() {
        // With no selection listener present, every position counts as inside, so rotation works
        // anyway.
        if(!ncsListener) return true;

        Rect touchRect = ncsListener.touchRect();
        Vector3 mousePosition = Input.mousePosition;

        // On Android and iOS the first touch, when present, replaces the mouse position.
        if((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && Input.touchCount > 0) {
            mousePosition = Input.GetTouch(0).position;
        }

        // Input positions have y measured from the bottom, while the rect is tested with y
        // measured from the top, so y is flipped first.
        Vector2 mousePos = new Vector2(mousePosition.x,Screen.height-mousePosition.y);
        return touchRect.Contains(mousePos);
    }

    void LateUpdate() {
        if(!Application.isPlaying) {
            return;
        }

        if(!currentCharacter) {
            return;
        }

        if(!InTouchRect()) {
            return;
        }

        float deltaAngle = 0;
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if(Input.touchCount == 0) {
                return;
            }

            // On devices only a moving touch rotates; a stationary or ending touch leaves
            // deltaAngle at 0.
            if(Input.GetTouch(0).phase == TouchPhase.Moved) {
                deltaAngle = Input.GetTouch(0).deltaPosition.x;
            }
        }else {
            // On desktop the press position is recorded, so the first held frame turns by the drag
            // since the press and each later frame by the change since the previous frame.
            if(Input.GetMouseButtonDown(0)) {
                preMousePosition = Input.mousePosition;
            }

            if(Input.GetMouseButton(0)) {
                deltaAngle = (Input.mousePosition-preMousePosition).x;
                preMousePosition = Input.mousePosition;
            }
        }

        // With sensitiveAngle 0.1, a 50-pixel drag to the right turns the character -5 degrees
        // about Y.
        currentCharacter.transform.Rotate(0,-(sensitiveAngle*deltaAngle),0);
    }

    public void UpdateCharacter() {
        // Wraps an index that ran past the end; with 4 characters, 4 becomes 0.
        currentIndex %= StaticData.instance.characterCount;

        // The coroutine waits for each panel to exist before updating it, so this works even
        // before the selection menu has finished loading.
        StartCoroutine(lateUpdateLevelBoard());

        // The previous model is removed in the same frame, so only one character stands at
        // playerTransform.
        DestroyImmediate(currentCharacter);

        currentCharacter = Instantiate(StaticData.instance.characterPrefab[currentIndex], playerTransform.position, playerTransform.rotation) as GameObject;
        currentCharacter.transform.localScale = characterLocalScale;
        // DontRequireReceiver avoids an error for prefabs with no updateWingState handler.
        currentCharacter.SendMessage("updateWingState",currentIndex,SendMessageOptions.DontRequireReceiver);

        PlayerAnimation pAnim = currentCharacter.GetComponent<PlayerAnimation>();
        BeingHitEffect.instance.PlayEffectObject(selectionEffect,playerTransform);

        // Prefabs without PlayerAnimation keep whatever pose they spawn in.
        if(!pAnim) return;
        pAnim.idle();
    }

    IEnumerator lateUpdateLevelBoard() {

        while(!levelDetermine.instance) yield return null;
        levelDetermine.instance.bindCharacterIndex(currentIndex);

        while(!NameCard_Panel.instance) yield return null;
        NameCard_Panel.instance.UpdateCharacterInfo(currentIndex);

        while(!NewCharacterSelectionListener.instance) yield return null;
        NewCharacterSelectionListener.instance.updateLockState(currentIndex);
    }

    public void addUpdateIndex() {
        ++currentIndex;
        currentIndex %= StaticData.instance.characterCount;
        UpdateCharacter();
    }

    public void minusUpdateIndex() {
        // Stepping back from 0 wraps to the last index (with 4 characters, 0 becomes 3), because
        // C# % would keep -1 negative.
        --currentIndex;

        if(currentIndex<0)
            currentIndex = StaticData.instance.characterCount-1;

        currentIndex %= StaticData.instance.characterCount;
        UpdateCharacter();
    }

    public void SaveCharacterIndex() {
        currentIndex %= StaticData.instance.characterCount;
        DataManager.instance.setSelectedCharacter(currentIndex);
    }

    public void GotoLevelUpMenu() {
        currentIndex %= StaticData.instance.characterCount;
        itemManager.characterId = currentIndex;
    }

    /// <summary>
    /// Rebuilds the preview and its panels only when the changed id is the character on display.
    /// </summary>
    public void refetchUnLockStatement(int id) {
        if(id == currentIndex) {
            UpdateCharacter();
        }
    }
    
    protected void OnDestroy() {
        // Only play mode saved the camera state; if the main camera is already gone during
        // teardown, nothing is restored either.
        if(!Application.isPlaying || !Camera.main) return;
        Camera.main.transform.position = preCameraPos;
        Camera.main.transform.rotation = preCameraRot;
        Camera.main.fieldOfView = preFieldOfView;

        DestroyImmediate(currentCharacter);
    }

    /// <summary>
    /// Editor context-menu command: spawns the preview copy that Update aligns, and disables any
    /// CharacterConfig found in the scene.
    /// </summary>
    [ContextMenu("预览")]
    public void PreviewCharacter() {
        GameObject previewPlayer = Instantiate(defaultPreviewPlayer, playerTransform.position, playerTransform.rotation) as GameObject;

        CharacterConfig config = FindObjectOfType(typeof(CharacterConfig)) as CharacterConfig;

        if(config) config.enabled = false;
    }
}
