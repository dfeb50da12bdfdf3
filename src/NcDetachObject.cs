/*
 * Links an effect object to another GameObject, so speed and activation changes applied to the
 * holder are passed on to the linked object through NsEffectManager.
 */
using UnityEngine;

/// <summary>
/// Detach object.
/// </summary>
[AddComponentMenu("Nature/Effect/Util/Detach Object")]
public class NcDetachObject : NcEffectBehaviour
{
    /// <summary>
    /// Linking object.
    /// </summary>
    public GameObject   m_LinkGameObject = null;
    
    public static NcDetachObject Create( GameObject parentObj, GameObject linkObject )
    {
        // The component goes on parentObj, not on linkObject; the linked object only receives the
        // forwarded changes.
        NcDetachObject pCopyEffect = parentObj.AddComponent<NcDetachObject>();
        pCopyEffect.m_LinkGameObject = linkObject;
         
        return pCopyEffect;
    }
    
    public override void OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
    {
        // Speed changes are forwarded only at runtime; other calls do nothing.
        if ( bRuntime )
            NsEffectManager.AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
    }
    
    public override void OnSetActiveRecursively( bool bActive )
    {
        if( m_LinkGameObject != null)
        NsEffectManager.SetActiveRecursively( m_LinkGameObject, bActive );
    }
}
