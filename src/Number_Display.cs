/*
 * Distance milestone banner. Every frame it rounds the total journey, and when that passes
 * targetDistance it writes the milestone into the label and raises the target. If no diamond or
 * resurrection UI is showing and no banner is running, the banner slides to Target. A coroutine
 * then plays a sound, runs a SHMRangeMent effect, slides back to Start and fires ab_Event.
 * needWait prevents overlapping runs and is exposed as NeedWait.
 */
using UnityEngine;
using System.Collections;


public class Number_Display : MonoBehaviour {

	Vector3 NumberV;
	public UILabel distanceLabel;
	public static Number_Display instance;

	public GameObject gObject;
	
	int targetDistance = 1000;
	
	public bool NeedWait{
		get {return needWait;}
	}
	bool needWait = false ;
	int speed = 5 ;
	
	void Awake(){
		instance = this ;
	}
	protected multyTransformConfig mtConfig;
	
	void Start(){
		mtConfig = GetComponent<multyTransformConfig>();
		// An empty handler keeps ab_Event non-null for the Invoke in NumberUpward.
		ab_Event += EmptyMethod ;
	}
	void EmptyMethod(){}
	void Update () 
	{
		int distance = Mathf.RoundToInt(RUNNNERACHIEVEMENTS.instance.SumJurney);

		// Past 999999 the label and target stop updating.
		if (distance > 999999) 
		{ 
			return ;
		}

		if(distance > targetDistance) {
			distanceLabel.text = targetDistance.ToString() + "米";
			// Below 2000 the target rises by 1000, otherwise by 1500: at 1001 it goes 1000→2000,
			// then at 2001 it goes 2000→3500. The target advances even when the banner is
			// suppressed below, so skipped milestones never replay.
			targetDistance += distance<2000?1000:1500;
			if(DiamondNumber_Display.d_instance){ return ; }
			if(ResurrectoinUI.r_instance){return ; }
			if(needWait){return ;}
			needWait = true ;
			NumberDown();
			StartCoroutine(NumberUpward());
		}
	}
	
	protected void NumberDown(){
		mtConfig.lerpToStatePointInTime("Target",0.125f);
	}
	protected void ChangePicture(UISprite Number,string PictureName){
		Number.spriteName = PictureName;
	}

	protected delegate void AfterBoardEvent ();
	protected event AfterBoardEvent ab_Event ;
	
	protected IEnumerator NumberUpward(){
		while(mtConfig.needWait){yield return null;}
		AudioManager.instance.playSoundEffect(SoundEffects.BUYSOUNDEFFECT,false);
		SHMRangeMent.getMyRangeMent().SMHRange(5f,transform,0.5f);
		// The move back to Start waits until SHMRangeMent stops using this transform.
		while(SHMRangeMent.getMyRangeMent().isInUsing(transform)){yield return null;}
		mtConfig.lerpToStatePointInTime("Start",0.125f);
		while(mtConfig.needWait){yield return null;}
		ab_Event.Invoke();
		needWait = false;
	}
}
