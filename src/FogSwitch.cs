/*
 * Blends the scene fog toward this component's fog settings when the player enters its trigger.
 * The fog in place before the first switch is kept in static fields that every instance shares, so
 * ResetFog restores one common state. lerpToTarget runs as a coroutine that eases the current
 * values toward the targets.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class FogSwitch : FogSettings
{
	/// <summary>
	/// Static, so only the first trigger entered captures the starting fog; later entries find it
	/// set and skip the capture.
	/// </summary>
	protected static bool startStateGot = false;
	public static bool startFog;
	public static Color startFogColor;
	public static float startFogDensity;
	protected Color targetFogColor;
	protected float targetFogDensity;
	public float lerpTime = 1f;

	protected PlayerControllerHelper pcHelper
	{
		get
		{
			return PlayerControllerHelper.instance;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// In edit mode, Start snapshots the current fog so that OnDestroy can restore it through
		// ResetFog after a preview.
		if(!Application.isPlaying)
		{
			startFog = RenderSettings.fog;
			startFogColor = RenderSettings.fogColor;
			startFogDensity = RenderSettings.fogDensity;
		}
	}
	

	void Update () {
		
	}

	void OnTriggerEnter (Collider other)
	{
		if (!pcHelper || pcHelper.collider != other)
			return;

		if (!startStateGot)
		{
			startFog = RenderSettings.fog;
			startFogColor = RenderSettings.fogColor;
			startFogDensity = RenderSettings.fogDensity;
			startStateGot = true;
		}

		// The fog on/off switch applies at once; only color and density are blended.
		RenderSettings.fog = fog;
		targetFogColor = fogColor;
		targetFogDensity = fogDensity;
		StartCoroutine (lerpToTarget ());
	}
	

	protected IEnumerator lerpToTarget ()
	{
		float preTime = 0f;
		while (preTime < lerpTime)
		{
			float lerpValue = preTime/lerpTime;
			// Each step lerps from the current value rather than the start, so the change
			// front-loads. Time advances by fixedDeltaTime per frame, so the number of frames is
			// about lerpTime / fixedDeltaTime.
			RenderSettings.fogColor = Color.Lerp (RenderSettings.fogColor, targetFogColor, lerpValue);
			RenderSettings.fogDensity = Mathf.Lerp (RenderSettings.fogDensity, targetFogDensity, lerpValue);
			preTime += Time.fixedDeltaTime;
			yield return null;
		}

		RenderSettings.fogColor = targetFogColor;
		RenderSettings.fogDensity = targetFogDensity;
	}

	public static void ResetFog ()
	{
		RenderSettings.fog = startFog;
		RenderSettings.fogColor = startFogColor;
		RenderSettings.fogDensity = startFogDensity;
	}

	void OnDestroy()
	{
		if(Application.isPlaying)
			return;

		ResetFog ();
	}

	[ContextMenu("预览雾")]
	public void Preview ()
	{
		RenderSettings.fog = fog;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
	}
}
