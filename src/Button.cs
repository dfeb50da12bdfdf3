using UnityEngine;
using System.Collections;

/// <summary>
/// Clicking plays the attack animation, then spawns effectToPlay 0.4 s later. OnMouseDown fires
/// only if this object has a collider.
/// </summary>
public class Button : MonoBehaviour {
	// Reference to the effect that's played when an attack happens
	public Transform effectToPlay;
	// Reference to the object that should be animated
	public Transform objectToAnimate;
	
	// Called when the mouse clicks the section of the GUI where the button is
	void OnMouseDown()
	{
		// When this happens, we want to animate and play a sound together, so start the coroutine
		// coroutines can be stopped or played independently
		StartCoroutine( PlayEffect() );
	}
	
	/// <summary>
	/// Each click starts its own coroutine, so rapid clicks overlap and each one spawns an effect.
	/// </summary>
	IEnumerator PlayEffect()
	{
		// Play the attack animation
		// 'animation.Play()' lets us play one animation alone, which will not go back to
		// 'idle' once it's done
		objectToAnimate.animation.Play( "attack" );
		// 'animation.PlayQueued()' lets us queue up animations to be played one after the other
		// in this case we're saying that once the attack animation is over, we want to get back
		// to the idle
		objectToAnimate.animation.PlayQueued( "idle" );
		
		// Wait for a certain amount of time
		yield return new WaitForSeconds( 0.4f );
		
		// The distance in front of the monster that the swing should happen
		float distance = -10.0f;
		// Finding out where to have the effect
		// 'Transform.TransformPoint' returns the global position of an object relative to its
		// own transform
		Vector3 effectPos = objectToAnimate.TransformPoint( objectToAnimate.forward * distance );
		// Nudging the object up so that it looks like it's coming from the beast's arm
		effectPos.y += 1.2f;
		// With the object at the origin, unrotated and unscaled, the point starts at (0, 0, -10)
		// and ends at (-1.5, 1.2, -10).
		effectPos.x -= 1.5f;
		// Instantiate ( make, create, spawn ) the particle effect at the transform we just
		// calculated, and not to be rotated
		// 'as Transform' converts the (Object) that 'Instantiate' returns into a 'Transform'
		// so that we can access its 'gameObject'
		Transform effect = Instantiate( effectToPlay, effectPos, Quaternion.identity ) as Transform;
		// Add the 'EffectSelfDestruct' script
		effect.gameObject.AddComponent<EffectSelfDestruct>();
	}
}
