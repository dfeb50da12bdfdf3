using UnityEngine;

/// <summary>
/// Don't active.
/// This script will destroy object once Awake is called.
/// </summary>
[AddComponentMenu("Nature/Effect/Util/Not Active")]
public class NcDontActive : NcEffectBehaviour
{
    /// <summary>
    /// Destroy takes effect at the end of the frame, so the object still exists until then.
    /// </summary>
    void Awake()
    {
        Destroy( this.gameObject );
    }
    
    void OnEnable()
    {
    }
}
