/*
 * Tracks diamonds collected during a run for revives. activatePowerUp adds one diamond after 0.1
 * seconds and ignores calls made while that wait is pending. Each successful Relive doubles the
 * cost.
 */
using UnityEngine;
using System.Collections;

public class resurrectionPropListener : MonoBehaviour {

	public static resurrectionPropListener instance;

	private int diamondCount = 0;
	private bool needWait = false;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// With 3 diamonds, the first revive costs 1 and leaves 2, the second costs 2 and leaves 0, and
	/// a third fails because the cost is now 4. reset restores the cost only, not the count.
	/// </summary>
	private int reliveCost = 1; // 钻石拓展点
	
	public void reset()
	{
		reliveCost = 1;
	}
	
	public void activatePowerUp()
	{
		if(needWait) return;
		
		needWait = true;
		
		StartCoroutine(lateUpdateDiamond());
	}
	
	IEnumerator lateUpdateDiamond()
	{
		yield return new WaitForSeconds(0.1f);
		diamondCount ++;
		
		DataManager.instance.updateDiamond();
		
		needWait = false;
		
	}
	
	public bool Relive() //复活 
	{
		
		if(diamondCount < reliveCost)
			return false;

        diamondCount -= reliveCost;

        reliveCost *= 2;
		return true;
	}
	
	

}
