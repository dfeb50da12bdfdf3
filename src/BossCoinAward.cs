/*
 * Shows the boss coin reward through the base class's left chain display every frame, with the
 * amount read once at Start.
 */
using UnityEngine;

public class BossCoinAward : hitChainListener
{
	private int awardCoinCount;
	
	void Awake ()
	{
		
	}
	
	protected void Start ()
	{
		base.Start ();
		
		awardCoinCount = DataManager.instance.BossCoinAward;
	}
	
	// Update is called once per frame
	void Update ()
	{
		showChainCount_Left (this.awardCoinCount, "BossCoin");
	}
}
