/*
 * Registers its root platform's relive point and flags the player dead when they drop into its
 * collider, either through a physics trigger or when examColliderInsert is polled each frame
 * during a fall.
 */
using UnityEngine;

public class CliffPointGetter : RelivePointGetter
{
	public Transform relivePoint;

	[HideInInspector]
	public bool dead;

	void Start ()
	{
		PlatformLink pLink = transform.root.GetComponent<PlatformLink> ();
		SetCurrentPoint (pLink, relivePoint);
		RelivePointGetter.rpGetterList.Add (this);
	}

	public void examColliderInsert()
	{
		if (!pcHelper || dead)
			return;

		// The player only counts once at or below the collider's lower edge; any higher position
		// returns early.
		if (pcHelper.transform.position.y > collider.bounds.min.y)
			return;

		if (RUNNNERACHIEVEMENTS.instance.colliderInsert (collider))
			OnTriggerEnter (pcHelper.collider);
	}

	protected void OnTriggerEnter (Collider other)
	{
		if (!GameManager.instance.isGameActive ())
			return;

		if(pcHelper && pcHelper.transform.root.collider == other)
		{
			dead = true;
			base.OnTriggerEnter (other);
		}
	}
}
