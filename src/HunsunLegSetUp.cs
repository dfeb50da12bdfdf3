/*
 * Adds simple reactive leg physics to a skinned mesh. At Start, a new target object is created at
 * the given target's position and parented to this transform. Bone components are then rebuilt
 * with the rigidbody temporarily kinematic, and the original isKinematic value is restored
 * afterwards. Each frame the target eases back to its rest local position, while collisions snap
 * it to the first contact point. Every two seconds, every collected huSunLegEvent is pointed at
 * the target again.
 */
using UnityEngine;

public class HunsunLegSetUp : MonoBehaviour
{
		
		/// <summary>
		/// The target.
		/// </summary>
		public Transform  target;
		
		/// <summary>
		/// The hsl events.
		/// </summary>
		private huSunLegEvent[] hslEvents;
		
		/// <summary>
		/// The real target.
		/// </summary>
		GameObject realTarget;
		
		/// <summary>
		/// The balance local position.
		/// </summary>
		Vector3 balanceLocalPosition;
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
				
				realTarget = new GameObject (name + "Target");
				
				realTarget.transform.position = target.position;
				
				realTarget.transform.parent = transform;
				
				// From here on, target refers to the created child object and no longer to the
				// Transform set in the inspector.
				target = realTarget.transform;
				
				// Rest position that Update pulls the target back to.
				balanceLocalPosition = target.localPosition;
				
				bool isKinematic = false;
				
				if (rigidbody) {
						
						isKinematic = rigidbody.isKinematic;
						
						rigidbody.isKinematic = true;
				}
				
				// Removing before adding means that repeated runs do not stack a second
				// huSunLegEvent or collider on a bone.
				Unistall ();
				
				SetUp ();
				
				if (rigidbody) {
						
						rigidbody.isKinematic = isKinematic;
				}
				
				hslEvents = GetComponentsInChildren<huSunLegEvent> ();
				
				// Starts 2 seconds after Start and repeats every 2 seconds.
				InvokeRepeating ("checkLegs", 2, 2);
				
		}
		
		/// <summary>
		/// Checks the legs.
		/// </summary>
		public void checkLegs ()
		{
				for (int i = 0; i < hslEvents.Length; i++) {
						
						hslEvents [i].target = target;
				}
		}
		
		
		// Update is called once per frame
		void Update ()
		{
				
				// Each frame closes 15% of the remaining gap to the rest position, so an offset
				// made by a collision dies away over a few frames.
				target.localPosition = Vector3.Lerp (target.localPosition, balanceLocalPosition, 0.15f);
				
		}
		
		void OnCollisionEnter (Collision collisionInfo)
		{
				
				if (collisionInfo.contacts.Length == 0) {
						return;
				}
				
				
				// Uses the world-space contact point, so the target jumps to where the hit
				// happened.
				target.position = collisionInfo.contacts [0].point;
				
				
		}
		

		
		/// <summary>
		/// Sets up.
		/// </summary>
		[ContextMenu("SetUp")]
		public void SetUp ()
		{
				
				SkinnedMeshRenderer[] sMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer> ();
				
				for (int i = 0; i < sMeshRenderers.Length; i++) {
						
						Transform [] bones = sMeshRenderers [i].bones;
						
						for (int j = 0; j < bones.Length; j++) {
								
								// Only bones with exactly one child get a huSunLegEvent, while
								// every bone without a collider gets a SphereCollider.
								if (bones [j].childCount == 1) {
										
										bones [j].gameObject.AddComponent <huSunLegEvent> ();
										
										huSunLegEvent hEvent = bones [j].GetComponent<huSunLegEvent> ();
										
										hEvent.target = target;
										
										
								}
								
								if (!bones [j].collider) {
										
										bones [j].gameObject.AddComponent<SphereCollider> ();
								}
								
								
								
						}
				}
				
		}
		

		/// <summary>
		/// Unistall this instance.
		/// </summary>
		[ContextMenu("Unistall")]
		public void Unistall ()
		{
				
				SkinnedMeshRenderer[] sMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer> ();
				
				for (int i = 0; i < sMeshRenderers.Length; i++) {
			
						Transform [] bones = sMeshRenderers [i].bones;
			
						for (int j = 0; j < bones.Length; j++) {
								
								if (bones [j].childCount == 1) {
										
										DestroyImmediate (bones [j].GetComponent<huSunLegEvent> ());
										
						
								}
								
								// Removes whatever collider each bone has, not only the
								// SphereCollider that SetUp adds.
								if (bones [j].collider) {
										
										DestroyImmediate (bones [j].collider);
								}
						
				
						
						}
				}
				
				
				
		}
}
