/*
 * Registers itself as a relive point getter. The player's hit is detected either by the trigger or
 * by the achievement singleton's colliderInsert poll in Update. When it is, the object runs the
 * base trigger handling and then hides itself by disabling its collider and every renderer part.
 */
using UnityEngine;

public class ATT01_Collider_Listener : RelivePointGetter 
{
	public Renderer[] rendererParts;
	protected RUNNNERACHIEVEMENTS ra { get { return RUNNNERACHIEVEMENTS.instance; } }

	void Start()
	{
		RelivePointGetter.rpGetterList.Add(this);
	}

	void Update()
	{
		// Once DisableATT has turned the collider off, Update stops polling.
		if (!collider.enabled) return;

		if (ra.colliderInsert (collider)) 
		{ 
			OnTriggerEnter(pcHelper.collider);
		}
	}

	protected void OnTriggerEnter(Collider other)
	{
		if (!pcHelper) return;
		
		if(pcHelper.collider == other)
		{
			base.OnTriggerEnter(other);
			DisableATT();
		}
	}

	public void DisableATT()
	{
		collider.enabled = false;

		for(int i = 0; i < rendererParts.Length; i ++)
		{
			rendererParts[i].enabled = false;
		}
	}
}
