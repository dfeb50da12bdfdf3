/*
 * Delays a diamond-count frame until other UI settles. Start disables the component, waits a
 * second, then waits for BattleFrameJump, Number_Display and GAME_OVER_LISTENER to finish. It then
 * shows the count, loads "ResurrectionFrame" and re-enables itself so that Update starts polling.
 */
using UnityEngine;
using System.Collections;

public class ResurrectoinUI : Number_Display
{
	
	public UILabel DiamindsNumber;
	
	private int diamondCount;
	
	public static ResurrectoinUI r_instance;

	private int UITag;
	void Awake()
	{
		r_instance = this;
	}
	
	IEnumerator Start ()
	{
		base.enabled = false;
		
		yield return new WaitForSeconds(1.0f);
		
		while(BattleFrameJump.instance)
		{
			yield return null;
		}
		
		while (Number_Display.instance.NeedWait)
		{
			yield return null;
		}
		
		while (GAME_OVER_LISTENER.instance.isInAction)
		{
			yield return null;
		}
		
		this.mtConfig = GetComponent<multyTransformConfig>();
		
		this.moveFrame();
		
		MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("ResurrectionFrame");
		
		base.enabled = true;
	}
	
	void Update ()
	{
		UITag = PlayerPrefs.GetInt("UITag");
		// Once enabled, this checks every frame whether the stored "UITag" is 0, and if so
		// releases the whole UI root.
		if(UITag == 0)
		{
			 NGUIDelloc.getMyDelloc().ReleasePanel(this.transform.root.gameObject);
		}
	}
	
	
	protected void moveFrame()
	{		
		diamondCount = DataManager.instance.DiamondCount;
		
		// At 1000 diamonds or more the label is not written and NumberDown is not started.
		if (diamondCount < 1000) 
		{
			this.DiamindsNumber.text = this.diamondCount.ToString ();
			
			if (this.mtConfig.needWait)
			{
				return;
			}
			
			this.NumberDown();
		}
	}
}
