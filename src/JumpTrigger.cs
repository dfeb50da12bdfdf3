/*
 * Makes the player jump, passing true, when an object on the Player layer enters this trigger.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class JumpTrigger : MonoBehaviour {
	
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player")){
			PlayerController.instance.jump(true);  
		
		}
	}
	
}
