using UnityEngine;

public class EffectSelfDestruct : MonoBehaviour {
	/// <summary>
	/// Throws if there is no ParticleSystem on this object. The delay is one duration cycle, even
	/// for a looping system.
	/// </summary>
	void Start()
	{
		// Get the 'ParticelSystem' component
		ParticleSystem particles = ( ParticleSystem )gameObject.GetComponent( "ParticleSystem" );
		// Kill this GameObject with a delay the lenght of the 'ParticelSystem'
		Destroy( gameObject, particles.duration );
	}
}
