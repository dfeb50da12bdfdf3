using UnityEngine;

/// <summary>
/// Nc effect script sample.
/// </summary>
/// What happens when an Effect is played?
/// When an effect is played, the Effect prefab generated in the hierarchy is 
/// stored at the top of the GameObject, and this script file is automatically 
/// attached (if it is described in the prefab, it will not be attached and
/// scripts shown here will also be recorded in prefab; please note this.).
/// Script is attached while the effect is playing, but as soon as it is ended,
/// it is automatically deleted. If you want to delete this at the end of
/// the effect playing time, describe the processing of “Stop” as shown below.
/// 
/// This function is called automatically when the effect is finished.
/// The initialization process is described (replacing for “Awake”) when
/// the effect is played.
/// Initialization process can also be written in “Awake”, but in this case,
/// it is processed when the prefab is generated, so is recorded in the scene
/// file used for prebaking prefab. When there is not much object, this becomes
/// a problem what issue, but it is a good idea not to conduct processing with
/// “Awake” to make the file size changed or to generate the dependent object.
/// (When using Garbage Collector, it is pending in memory)
public class EffectScriptSample : NcEffectBehaviour
{

    /// <summary>
    /// Called just after this object is generated.
    /// (The SetActive is off, it become unable to call.)
    /// </summary>
    void Awake ()
    {
    }

    /// <summary>
    /// Called just after the effect starts.
    /// start method of MonoBehaviour.
    /// </summary>
    void Start ()
    {
        // Write here or set prefab to initializing "State." 
    }

    /// <summary>
    /// Called just when the effect is updated.
    /// update method of MonoBehaviour.
    /// </summary>
    void Update ()
    {
    }

    /// <summary>
    /// Called just when regular interval.
    /// Call a fixed number of times per second.
    /// (Called in the wait until the rendering.)
    /// </summary>
    void FixedUpdate ()
    {
    }

    /// <summary>
    /// Empty like the other callbacks. Once declared, Unity calls LateUpdate every frame after all
    /// Update calls. Being public does not change how Unity invokes it.
    /// </summary>
    public void LateUpdate ()
    {
    }

    /// <summary>
    /// OnDrawGizmos runs only in the editor, so anything added here has no effect in a player
    /// build.
    /// </summary>
    void OnDrawGizmos ()
    {
    }
}
