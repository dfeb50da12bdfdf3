/*
 * Shows the boss diamond reward through the base class's left chain display every frame, with the
 * amount read once at Start.
 */
using UnityEngine;

public class BossDiamondAward : hitChainListener
{
	private int awardDiamondCount;
	
	void Awake ()
	{
		
	}
	
	protected void Start ()
	{
		base.Start ();
		
		awardDiamondCount = DataManager.instance.BossDiamondAward;
	}
	
	// Update is called once per frame
	void Update ()
	{
		showChainCount_Left (this.awardDiamondCount, "BossDiamond");
	}
}
