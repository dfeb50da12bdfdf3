/*
 * Ends the game as a pit fall when the player enters this trigger or drops below its box while
 * inside its horizontal extent. The first call stores the player's position as a child respawn
 * point, which Relive later uses to place the player two units ahead along their facing.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class DeathTrigger : MonoBehaviour {
	
	private Transform relivePoint;
	
	public static DeathTrigger dTrigger = null;
	
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			GameOverEvent();	
		}
	}
	
	public void GameOverEvent()
	{
		dTrigger = this;
		GameManager.instance.gameOver(GameOverType.Pit, true);
		if (!relivePoint){
			relivePoint = new GameObject("RELIVEPOINT").transform;
			relivePoint.transform.position = PlayerController.instance.transform.position;
			relivePoint.transform.parent = transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		var player = PlayerController.instance.transform;
		var checkPosition = player.position;
		// Using the box's centre height makes the Contains test check only the horizontal
		// position.
		checkPosition.y = collider.bounds.center.y;
		
		if (!player || !collider.bounds.Contains(checkPosition)) return;
		
		if ( player.position.y <  collider.bounds.min.y)
		{
			GameOverEvent();  
		}
	}
	
	public void Relive()
	{
		var checkpoint = transform.Find("RELIVEPOINT");
		if (!checkpoint) return;
		var pos = checkpoint.position + PlayerController.instance.transform.forward * 2f ;
		PlayerController.instance.transform.position = pos;
	}
}
