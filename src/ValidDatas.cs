/*
 * Scene-wide tuning values, plus services reached through the static instance. It picks a platform
 * scale override by name prefix. It chooses and loads random enemy animation textures from
 * Resources, with a minimum interval between changes. It starts and stops wake and puff effects
 * through BeingHitEffect. It computes the coin multiplier and blade pass-through count from the
 * selected character's stored role index. On Escape it asks for exit confirmation and freezes play
 * until GAMEHUNGLISTENER's next discount period has begun and ended.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class coinObjectInfo
{
    //比如"特殊平台"，则包含"特殊平台"的名字的平台均会被缩放，在如黑暗沼泽，和熔岩之门
    public Vector3 overrideScale;
    public string mark;
}
public class ValidDatas : MonoBehaviour {
    public coinObjectInfo[] coInfos;
    /// <summary>
    /// The first coInfos entry whose mark is a prefix of the platform name wins, so list order
    /// decides between overlapping marks.
    /// </summary>
    public Vector3 getOverrideScale(Vector3 defaultScale,PlatformLink pLink)
    {
        for (int a = 0; a < coInfos.Length; a++)
        {
            if (pLink.name.StartsWith(coInfos[a].mark))
            {
                return coInfos[a].overrideScale;
            }
        }
        return defaultScale;
    }

    [HideInInspector]
    public int coinUnit = 20;

    public Vector3 cameraPositionLift = Vector3.zero;
    public Vector3 cameraAngleLift = Vector3.zero;

    public float preViewDistance = 10;
    public float preViewScale = 0.1f;
    public float turnBackDistance = 15;
    public float hungPlatOffHeightPermission = 0.01f;

    #region 关于敌人的动作配置
    /// <summary>
    /// Indexed by the role index stored in PlayerPrefs under "BloodCharacter" plus the selected
    /// character; getCoinMulty adds 1 to the entry.
    /// </summary>
    public float[] roles = new float[6];

    #endregion

    #region 关于刀刃的可穿透次数。
    public int[] blade_Kill_Throughs=new int[6];

    #endregion

    #region "Enemy动画纹理地址池"与"动画切换时间间隔"
    public string[] texturePathes;
    public string pixelAnimPath = "EN_Texture";
	public float animTexChangeDur = 1;
    List<Texture> enemyAnimTexList = new List<Texture>();
    /// <summary>
    /// Returns a fresh array on each access, so callers cannot change the list through it.
    /// </summary>
    public Texture[] enemyAnimTextures
    {
        get { return enemyAnimTexList.ToArray(); }
    }
    Texture deathTexture;
    public Texture DeathTexture
    {
        get { return deathTexture; }
    }
    string selectedEnemyPath;
    float preTime = -1;
    public void RandomTexInfo()
	{
        // A selected path containing "_" counts as having no texture. So after the platform
        // overload picks such a path, this overload always reloads.
        bool hasTexture = !(string.IsNullOrEmpty(selectedEnemyPath) || selectedEnemyPath.Contains("_"));
        // A reload happens on the first call (preTime -1), once animTexChangeDur has passed, or
        // when no usable path is selected. For example, with a duration of 1, a call 0.4 s after
        // the last load returns early.
        if (preTime != -1 && Time.time - preTime < animTexChangeDur && hasTexture)
			return;
		preTime = Time.time;
        int randomIndex = UnityEngine.Random.Range(0, texturePathes.Length);
        // Rolls again until it draws a path without "_", meaning a path not tied to a platform.
        while (texturePathes[randomIndex].Contains("_"))
            randomIndex = UnityEngine.Random.Range(0, texturePathes.Length);
        selectedEnemyPath = texturePathes[randomIndex];
		enemyAnimTexList.Clear ();
		// Textures whose names end in "die" become deathTexture, and the rest become animation
		// frames. deathTexture keeps its previous value when the folder has no such texture.
		Texture[] texs = Resources.LoadAll<Texture> (pixelAnimPath + "/" + texturePathes [randomIndex]);
		for (int a = 0; a < texs.Length; a++) {
            if (texs[a].name.EndsWith("die")) {
                deathTexture = texs[a];
            }
			else
				enemyAnimTexList.Add (texs[a]);
		}
	}

    /// <summary>
    /// Paths with "_" are kept only if their key, as returned by getRefferKey, occurs in the
    /// platform name; for example, "Enemy_Lava" fits a platform named "Lava01". If no path is kept,
    /// every path without "_" becomes a candidate. Within the interval, the current texture stays
    /// only if its path is still a candidate.
    /// </summary>
    public void RandomTexInfo(PlatformLink pLink)
    {
        List<string> containsTexturePathes = new List<string>();
        List<string> absoluteindependentPathes = new List<string>();
        for (int a = 0; a < texturePathes.Length; a++)
        {
            if (!texturePathes[a].Contains("_"))
            {
                absoluteindependentPathes.Add(texturePathes[a]);
                continue;
            }
            string refferKey = getRefferKey(texturePathes[a]);
            if (!(pLink.name.Contains(refferKey)))
                continue;
            containsTexturePathes.Add(texturePathes[a]);
        }
        if (containsTexturePathes.Count == 0)
            containsTexturePathes.AddRange(absoluteindependentPathes);
        bool hasTexture = !(string.IsNullOrEmpty(selectedEnemyPath)||!containsTexturePathes.Contains(selectedEnemyPath));
        if (preTime != -1 && Time.time - preTime < animTexChangeDur && hasTexture)
            return;
        preTime = Time.time;
        int randomIndex = UnityEngine.Random.Range(0, containsTexturePathes.Count);
        selectedEnemyPath = containsTexturePathes[randomIndex];
        enemyAnimTexList.Clear();
        Texture[] texs = Resources.LoadAll<Texture>(pixelAnimPath + "/" + containsTexturePathes[randomIndex]);
        for (int a = 0; a < texs.Length; a++)
        {
            if (texs[a].name.EndsWith("die"))
            {
                deathTexture = texs[a];
            }
            else
                enemyAnimTexList.Add(texs[a]);
        }
    }
    /// <summary>
    /// 依靠角色上必含"_"来提取关键词
    /// </summary>
    /// <param name="texturePath"></param>
    /// <returns></returns>
    public string getRefferKey(string texturePath)
    {
        // Returns the text between the first and second "_", so "A_B_C" gives "B"; it returns null
        // when there is no "_".
        string[] keys = texturePath.Split('_');
        if (keys.Length < 2)
            return null;
        return keys[1];
    }
    #endregion


    #region 子弹擦中==>角色溅开当前动画
    PlayerControllerHelper pcHelper
    {
        get { return PlayerControllerHelper.instance; }
    }

    Boss02_AI_Listener ba_02_Listener
    {
        get { return Boss02_AI_Listener.bal_02_Instance; }
    }

    public GameObject stuckPuff;

    /// <summary>
    /// Does nothing while no PlayerControllerHelper instance exists; otherwise it plays stuckPuff
    /// following the player's ground reference point.
    /// </summary>
    public void dropOnGround()
    {
        if (!pcHelper)
            return;
        BeingHitEffect.instance.FXPlayerAndFollow(stuckPuff, pcHelper.GroundRefferPoint);
    }
    #endregion


    #region 浪花
    LineRendererHelper planeRendererHelper
    {
        // Searched again on every access, and null when there is no PlaneListener.
        get { return PlaneListener.instance == null ? null : PlaneListener.instance.GetComponentInChildren<LineRendererHelper>(); }
    }

    public GameObject waterWake;
    public void startWaterWake()
    {
        // When a plane line renderer exists, it is used instead of the player's water wake effect.
        if (planeRendererHelper)
        {
            planeRendererHelper.StartLineRenderer();
            return;
        }
        if (!pcHelper)
            return;
        BeingHitEffect.instance.FXPlayerAndFollowAlong(waterWake, pcHelper.GroundRefferPoint);
    }

    public void startFishWaterWake()
    {
        if (!ba_02_Listener)
            return;
        BeingHitEffect.instance.FXPlayerAndFollowAlong(waterWake, ba_02_Listener.GroundReffer);
    }

    public void stopFishWaterWake()
    {
        // Stopping the fish's wake switches the following effect back to the player's wake, or to
        // the plane's line renderer.
        BeingHitEffect.instance.stopAlong();
        startWaterWake();
    }

    public void stopWaterWake()
    {
        BeingHitEffect.instance.stopAlong();
        if (planeRendererHelper)
        {
            planeRendererHelper.StopLineRenderer();
        }
    }
    /// <summary>
    /// 让泡泡正落地.
    /// </summary>
    public float offHeightDown = 0.1f;

    #endregion

    #region 射线检测的长度范围
    public bool detailCorner = true;
    #endregion

    #region 绳索之上的关卡,绳索消失后一定时间之后消失
    public float platRemoveDelay = 5;
    #endregion


    #region 角色的动画
    public float enemyRotOutTime = 1;
    public float enemyRotate = 0.1f;
    #endregion

    #region 龙的跟随
    public GameObject startScene;

    public float discountScale = 1.5f;
    public float Time_TipArrowLoopOnce = 1;
    public float dragonStartDistance = 5;
    public float dragonNearDistance = 2.5f;
    #endregion

    #region 相机震动
    public float drawCallDuration = 0.1f;
    #endregion

    #region 相机
    public float speedUp_DrawcallDur = 0.1f;
    public float ITEM_ICON_shakeRadius = 4;
    public float ITEM_ICON_amplitude = 0.5f;
    public float ITEM_ICON_time = 2;
    public float fieldOfView_SpeedUp = 90;
    /// <summary>
    /// 相机发到结定加速视角到
    /// </summary>
    public float timeTo_FV_SU = 0.5f;
    /// <summary>
    /// 跟随加速效果的时间，时间过后相机.
    /// </summary>
    public float timeBackFromSpeedUp = 2.0f;
    #endregion

    #region 游戏的暂停
    bool quitFreeze;
    /// <summary>
    /// gameStarted latches true once the game is first active and is not cleared here, so
    /// FreezeExit has an effect only after play has begun.
    /// </summary>
    bool gameStarted;
    public bool IsGamePlaying
    {
        get { return !quitFreeze; }
    }
    #endregion

    public static ValidDatas instance;
    void Awake()
    {
        instance = this;
    }

	// Update is called once per frame
	void Update () {
        if (GameManager.instance.isGameActive())
            gameStarted = true;
        // Escape is ignored during a discount period, and also while quitFreeze is already set.
        if (GAMEHUNGLISTENER.instance.isDiscounting)
            return;
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!quitFreeze)
            {
                AndroidAlerts.Instance.ExitWithCallBack(gameObject.name,"OnExitResult");
                FreezeExit();
            }
        }
    }


    public void FreezeExit()
    {
        if (!gameStarted)
            return;
        quitFreeze = true;
        StartCoroutine(waitUntilGameActive());
    }

    /// <summary>
    /// Waits for a discount period to begin and then to end before unfreezing, so IsGamePlaying
    /// stays false for that whole span.
    /// </summary>
    IEnumerator waitUntilGameActive()
    {
        while (!GAMEHUNGLISTENER.instance.isDiscounting)
            yield return null;
        while (GAMEHUNGLISTENER.instance.isDiscounting)
            yield return null;
        quitFreeze = false;
    }

    public void loadStartScene()
    {
        Instantiate(startScene);
    }

    /// <summary>
    /// For example, a role entry of 0.5 with coinDouble on gives (1 + 0.5) * 2 = 3.
    /// </summary>
    public float getCoinMulty()
    {
        int roleIndex = PlayerPrefs.GetInt("BloodCharacter" + DataManager.instance.getSelectedCharacter());
        return (1 + roles[roleIndex]) * (PlayerPowerUpListener.instance.coinDouble ? 2 : 1);
    }
    public int getKill_Through()
    {
        int roleIndex = PlayerPrefs.GetInt("BloodCharacter" + DataManager.instance.getSelectedCharacter());
        return blade_Kill_Throughs[roleIndex];
    }

    void OnExitResult(string result)
    {
        // Only the result string "0" quits the application; any other result leaves the game
        // running.
        if (result == "0")
            Application.Quit();
    }
}
