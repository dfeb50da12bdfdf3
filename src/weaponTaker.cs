/*
 * Attaches the player's weapon and places an attack effect point, in edit mode as well as play
 * mode. In play mode, Start instantiates weaponPref at handTransform and parents it there. It
 * scales the weapon by the opening scene's characterScale when that listener exists. Start also
 * creates an unsaved "EffectPnt" at fixLocalPosition under the wing point, reparented to the
 * player in play mode. FixedUpdate turns that point to face opposite the player's forward and up.
 * The context-menu items preview the effect in edit mode and copy a moved preview's position back
 * into fixLocalPosition.
 */
using UnityEngine;

[ExecuteInEditMode]
public class weaponTaker : MonoBehaviour {
    public Transform handTransform;
    public GameObject weaponPref;

    GameObject weapon;
    public GameObject Weapon
    {
        get { return weapon; }
    }

    GameObject effectPoint;
    public Vector3 fixLocalPosition;
    public GameObject effectPrefab;

	public static weaponTaker instance;
    void Awake()
	{
		instance = this;
	}


    public BodyPartTransforms bpTransforms
    {
        get { return BodyPartTransforms.instance; }
    }

    public PlayerControllerHelper pcHelper
    {
		get { 
			// Outside play mode, the helper is found by a scene search on every access instead of
			// through the static instance.
			if (!Application.isPlaying)
				return FindObjectOfType<PlayerControllerHelper> ();
			return PlayerControllerHelper.instance; }
    }

    public PlayerAnimation pAnim
    {
        get { return pcHelper == null ? null : pcHelper.GetComponent<PlayerAnimation>(); }
    }


    void Start () {
        if (Application.isPlaying)
            takeWeapon();
        effectPoint = new GameObject("EffectPnt");
        // DontSave keeps the helper object out of the saved scene, which matters because this
        // component also runs in edit mode.
        effectPoint.hideFlags = HideFlags.DontSave;
        effectPoint.transform.parent = bpTransforms.WingPoint;
        effectPoint.transform.localPosition = fixLocalPosition;
        // Setting parent keeps the world position, so the point starts at the wing offset but
        // afterwards follows the player root rather than the wing.
        if (Application.isPlaying)
            effectPoint.transform.parent = pcHelper.transform;
	}


    void FixedUpdate()
    {
		
        if (!pcHelper)
            return;

        effectPoint.transform.rotation = Quaternion.LookRotation(-pcHelper.transform.forward, -pcHelper.transform.up);
    }




    #region 往返动画
    [ContextMenu("更新位置")]
    public void UpdatePosition()
    {
        if (!previewEffect)
            return;
        effectPoint.transform.position = previewEffect.transform.position;
        // Converts the preview's world position into a local offset under the point's current
        // parent, which is the wing point in edit mode.
        fixLocalPosition = effectPoint.transform.localPosition;
    }

    public GameObject previewEffect;
    [ContextMenu("预览")]
    public void playAttackEffect()
    {
        if (!Application.isPlaying)
        {
            // FixedUpdate is called first so the point faces away from the player before the
            // preview is spawned at its pose.
            FixedUpdate();
            previewEffect = Instantiate(effectPrefab, effectPoint.transform.position, effectPoint.transform.rotation) as GameObject;
            return;
        }
        BeingHitEffect.instance.FXPlayerAndFollow(effectPrefab, effectPoint.transform);
    }
    #endregion

	public void takeWeapon()
	{
		// Any previous weapon is destroyed first, so repeated calls leave a single weapon under
		// the hand.
		DestroyImmediate (weapon);
		weapon = Instantiate (weaponPref, handTransform.position, handTransform.rotation)as GameObject;
		weapon.transform.parent = handTransform;
		if (OPENSCENE01LISTENER.instance)
			weapon.transform.localScale = Vector3.Scale(weapon.transform.localScale, OPENSCENE01LISTENER.instance.characterScale);
	}

	public void HideWeapon()
	{
		Destroy (weapon);
	}


}
