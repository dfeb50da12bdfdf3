/*
 * Spawns hit and particle effects from prefabs and removes each clone after a duration read from
 * it: an NcCurveAnimation's m_fDurationTime or a ParticleSystem's duration. Some calls place the
 * clone once and schedule Destroy. The follow variants hand the clone to a coroutine that copies a
 * target transform every frame. lateRemoveEffect runs on a timer that stops while GameManager
 * reports a pause. followAlongProc runs until stopAlong clears the shared along flag.
 */
using UnityEngine;
using System.Collections;

public class BeingHitEffect : MonoBehaviour {

	public GameObject effectObject;
	/// <summary>
	/// Assigned in Awake, so it holds the most recently awoken instance.
	/// </summary>
	public static BeingHitEffect instance;

    /// <summary>
    /// Updated by GameManager's pause event; only lateRemoveEffect reads it.
    /// </summary>
    private bool isPausing; // 是否暂停

	private void Awake()
	{
		instance = this;
	}
	void Start ()
	{
        // GameManager.instance must already be set when Start runs; the handler is not
        // unsubscribed in this class.
        GameManager.instance.onPauseGame += OnGamePause;
	}

    private void OnGamePause(bool pause)
    {
        isPausing = pause;
    }

	public void PlayEffectObject()
	{
		// Does nothing when no prefab is assigned; the overloads that take a prefab have no such
		// check.
		if(!effectObject) return;
		// Uses this object's own collider: the spawn point is its bounds centre shifted one unit
		// along negative z.
		GameObject _effect = Instantiate(effectObject,
		                                 collider.bounds.center - Vector3.forward,//有时候Collider的中心可能不是model的中心 
		                                 Quaternion.identity) as GameObject;	
		//注：这是arrowburstCollider。arrowburst的中心位于arrowburst本身，而命中点
		//，也就是collider 的中心却并不是arrowburst的中心。因此要利用controller的特点来
		//获得collider中心
		NcCurveAnimation attr = _effect.GetComponentInChildren<NcCurveAnimation>();
		// The prefab needs an NcCurveAnimation on itself or a child, because the lookup result is
		// read without a null check.
		float duration = attr.m_fDurationTime;

		Destroy (_effect, duration);
	}

	public void PlayEffectObject(Collider other)
	{
		if(!effectObject) return;
		// Spawns at the other object's transform position, not its bounds centre, with no
		// rotation.
		GameObject _effect = Instantiate(effectObject,
		                                 other.transform.position,//有时候Collider的中心可能不是model的中心 
		                                 Quaternion.identity) as GameObject;	
		//注：这是arrowburstCollider。arrowburst的中心位于arrowburst本身，而命中点
		//，也就是collider 的中心却并不是arrowburst的中心。因此要利用controller的特点来
		//获得collider中心
		NcCurveAnimation attr = _effect.GetComponentInChildren<NcCurveAnimation>();
		float duration = attr.m_fDurationTime;
		
		Destroy (_effect, duration);
	}
	
	public void PlayEffectObject(GameObject effect)
	{
		GameObject _effect = Instantiate(effect,
		                                 collider.bounds.center - Vector3.forward,//有时候Collider的中心可能不是model的中心 
		                                 Quaternion.identity) as GameObject;	
		//注：这是arrowburstCollider。arrowburst的中心位于arrowburst本身，而命中点
		//，也就是collider 的中心却并不是arrowburst的中心。因此要利用controller的特点来
		//获得collider中心
		NcCurveAnimation attr = _effect.GetComponentInChildren<NcCurveAnimation>();
		float duration = attr.m_fDurationTime;
		Destroy (_effect, duration);
	}
	
	public void PlayEffectObject(GameObject effect, Transform effectPoint)
	{
		GameObject _effect = Instantiate(effect,
		                                 effectPoint.position,
		                                 Quaternion.identity) as GameObject;	
		NcCurveAnimation attr = _effect.GetComponentInChildren<NcCurveAnimation>();
		float duration = attr.m_fDurationTime;
		Destroy (_effect, duration);
	}
	
	public void PlayerAndFollow(GameObject effect, Transform effectPoint)
	{
		GameObject _effect = Instantiate(effect,
		                                 effectPoint.position,
		                                 Quaternion.identity) as GameObject;
		
		NcCurveAnimation attr = _effect.GetComponentInChildren<NcCurveAnimation>();
		float duration = attr.m_fDurationTime;
		
		// Lifetime is left to lateRemoveEffect instead of Destroy, so the clone follows
		// effectPoint and its timer can pause.
		StartCoroutine(lateRemoveEffect(duration, effectPoint, _effect));
	}

    public void PlayFXObject(GameObject effect, Transform effectPoint)
    {
        GameObject _effect = Instantiate(effect, effectPoint.position, effectPoint.rotation) as GameObject;
        ParticleSystem particle = _effect.GetComponentInChildren<ParticleSystem>();
        // Uses the main duration of the first ParticleSystem found in the clone's hierarchy.
        float duration = particle.duration;
        Destroy(_effect, duration);
    }

    public void FXPlayerAndFollow(GameObject effect, Transform effectPoint)
    {
        GameObject _effect = Instantiate(effect, effectPoint.position, effectPoint.rotation) as GameObject;
        ParticleSystem particle = _effect.GetComponentInChildren<ParticleSystem>();
        float duration = particle.duration;

        StartCoroutine(lateRemoveEffect(duration, effectPoint, _effect));

    }
    /// <summary>
    /// One flag shared by every running followAlongProc: stopAlong ends them all, and a later
    /// FXPlayerAndFollowAlong sets it back to true, which keeps alive any loop that has not yet
    /// seen it false.
    /// </summary>
    private bool along;
    public void FXPlayerAndFollowAlong(GameObject effect, Transform effectPoint)
    {
        GameObject _effect = Instantiate(effect, effectPoint.position, effectPoint.rotation) as GameObject;
        along = true;
        StartCoroutine(followAlongProc(effectPoint, _effect));
    }

    IEnumerator followAlongProc(Transform effectPoint, GameObject _Effect)
    {
        // No time limit; the loop ends when along is cleared or when the clone or effectPoint is
        // destroyed.
        while (along && _Effect && effectPoint)
        {
            _Effect.transform.position = effectPoint.position;
            _Effect.transform.rotation = effectPoint.rotation;
            yield return null;
        }
        DestroyImmediate(_Effect);
    }

    public void stopAlong()
    {
        along = false;
    }

	
	IEnumerator lateRemoveEffect(float duration, Transform effectPoint, GameObject _Effect)
	{
		float preTime = 0;
		// Only unpaused frame time is counted, so a 1-second effect paused for 3 seconds is
		// removed about 4 seconds after it spawns.
		while(preTime < duration && _Effect)
		{
			_Effect.transform.position = effectPoint.position;
			_Effect.transform.rotation = effectPoint.rotation;

            // 暂行
            while (isPausing)
                yield return null;

			// Reached only when not paused; during a pause the clone stays where it was and does
			// not follow.
			preTime += Time.deltaTime;
			yield return null;
		}

		DestroyImmediate(_Effect);
	}
}
