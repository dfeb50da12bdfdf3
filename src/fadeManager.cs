/*
 * Runs colour and scale fades for GameObjects and UIWidgets from one list, updated once per frame
 * by a singleton. Each fade eases the current value toward a target by a factor of real elapsed
 * seconds times lerpKey. Every frameCount frames, a looping fade swaps its target between start
 * and tween values. Add methods reject a sender already listed, and reliveAndRemoveFDEvent
 * restores the start colour or scale when relive is set.
 */
using UnityEngine;
using System.Collections.Generic;
public class fadeManager : MonoBehaviour {
	private static fadeManager fdManager;
	protected List<fadeEvent>fdEventList = new List<fadeEvent>();
	/// <summary>
	/// startTime holds the previous frame's real time. currentFrame counts Update calls and times
	/// the target swaps.
	/// </summary>
	protected float startTime = 0;
	protected int currentFrame = 0;

	public static fadeManager  getMyManager(){
		return fdManager;
	}

	void Awake(){
		fdManager = this;
	}

	void Start(){
		startTime = Time.realtimeSinceStartup;
	}

	void Update(){
		// Uses real time rather than Time.deltaTime, so fades keep running when timeScale is zero.
		float deltaTime = Time.realtimeSinceStartup-startTime;
		startTime = Time.realtimeSinceStartup;
		currentFrame++;
		for(int i=0;i<fdEventList.Count;i++){
			fadeEvent fdEvent = fdEventList[i];
			if(fdEvent.colorSwitchMode&&fdEvent.senderObject){
				Color color = fdEvent.senderObject.renderer.material.color;
				// Lerp clamps its factor to 1. At 60 fps with lerpKey 12 the factor is 0.2, so
				// each frame closes a fifth of the gap.
				color = Color.Lerp(color,fdEvent.switchingTo,deltaTime*fdEvent.lerpKey);
				fdEvent.senderObject.renderer.material.color = color;
			}
			if(fdEvent.scaleSwitchMode&&fdEvent.senderObject){
				Vector3 scale = fdEvent.senderObject.transform.localScale;
				scale = Vector3.Lerp(scale,fdEvent.switchingScale,deltaTime*fdEvent.lerpKey);
				fdEvent.senderObject.transform.localScale = scale;
			}
			if(fdEvent.colorSwitchMode&&fdEvent.senderSpirit){
				Color color = fdEvent.senderSpirit.color;
				color = Color.Lerp(color,fdEvent.switchingTo,deltaTime*fdEvent.lerpKey);
				fdEvent.senderSpirit.color = color;
			}
			if(fdEvent.scaleSwitchMode&&fdEvent.senderSpirit){
				Vector3 scale = fdEvent.senderSpirit.transform.localScale;
				scale = Vector3.Lerp(scale,fdEvent.switchingScale,deltaTime*fdEvent.lerpKey);
				fdEvent.senderSpirit.transform.localScale = scale;
			}
			// A per-event boundary. With startFrame 10 and frameCount 12, it fires at frames 22,
			// 34 and so on.
			if((currentFrame-fdEvent.startFrame)%fdEvent.frameCount ==0){
				if(fdEvent.loop&&fdEvent.colorSwitchMode){
					// Alternates targets; each swap counts as half a round trip in realTime.
					if(fdEvent.switchingTo==fdEvent.tweenColor)
						fdEvent.switchingTo = fdEvent.fromColor;
					else
						fdEvent.switchingTo = fdEvent.tweenColor;
					fdEvent.realTime++;
				}
				if(fdEvent.loop&&fdEvent.scaleSwitchMode){
					if(fdEvent.switchingScale==fdEvent.scaleFrom)
						fdEvent.switchingScale = fdEvent.scaleTo;
					else
						fdEvent.switchingScale = fdEvent.scaleFrom;
					fdEvent.realTime++;
				}
				// A non-looping fade with time -1 ends at its first boundary. A looping fade ends
				// once realTime reaches 2·time, so time 3 ends after six swaps. A looping fade
				// with time -1 runs until StopFade.
				if((fdEvent.time ==-1&&!fdEvent.loop)||(fdEvent.realTime>=fdEvent.time*2&&fdEvent.time!=-1)){
					// The event was removed from the list, so i-- makes the loop visit the one
					// that shifted into slot i.
					reliveAndRemoveFDEvent(fdEvent); i--;
				}
			}
		}
	}

	/// <summary>
	/// Restores only the channels this event drove, then removes the event by reference.
	/// </summary>
	public void reliveAndRemoveFDEvent(fadeEvent fdEvent){
		if(fdEvent.colorSwitchMode&&fdEvent.relive&&fdEvent.senderObject)
			fdEvent.senderObject.renderer.material.color = fdEvent.fromColor;
		if(fdEvent.scaleSwitchMode&&fdEvent.relive&&fdEvent.senderObject)
			fdEvent.senderObject.transform.localScale = fdEvent.scaleFrom;
		if(fdEvent.colorSwitchMode&&fdEvent.relive&&fdEvent.senderSpirit)
			fdEvent.senderSpirit.color = fdEvent.fromColor;
		if(fdEvent.scaleSwitchMode&&fdEvent.relive&&fdEvent.senderSpirit)
			fdEvent.senderSpirit.transform.localScale = fdEvent.scaleFrom;
		fdEventList.Remove(fdEvent);
	}

	public void addFadeEvent(fadeEvent fdEvent){
		// Rejects a non-null sender that is already listed. Unlike the other Add methods, this
		// keeps the caller's settings and only stamps startFrame.
		if(containSenderObject(fdEvent.senderObject)&&fdEvent.senderObject)
			return;
		if(containSenderSpirite(fdEvent.senderSpirit)&&fdEvent.senderSpirit)
			return;
		fdEvent.startFrame = currentFrame;
		fdEventList.Add (fdEvent);
	}

	///用于把单张纹理放大为某尺寸后又还原
	///比如一个图标点击后，需要变为原来的1.2倍

	public void AddScaleFade(GameObject senderObject,float scale,bool relive){
		if(containSenderObject(senderObject))
			return;
		// Non-looping with time -1 and a fixed lerpKey of 6. The object grows toward scale times
		// its current size and ends at the first boundary, which is 50 frames by the record's
		// default.
		fadeEvent fdEvent = new fadeEvent();
		fdEvent.senderObject = senderObject;
		fdEvent.scaleFrom = senderObject.transform.localScale;
		fdEvent.scaleTo = senderObject.transform.localScale*scale;
		fdEvent.scaleSwitchMode = true;
		fdEvent.loop = false;
		fdEvent.switchingScale = fdEvent.scaleTo;
		fdEvent.time = -1;
		fdEvent.startFrame = currentFrame;
		fdEvent.relive = relive;
		fdEvent.lerpKey = 6;
		fdEventList.Add(fdEvent);
	}

	public void AddScaleFade(UIWidget senderSpirite,float scale,int time,int frameCount,float lerpKey,bool relive){
		if(containSenderSpirite(senderSpirite))
			return;
		fadeEvent fdEvent = new fadeEvent();
		fdEvent.senderSpirit = senderSpirite;
		fdEvent.scaleFrom = senderSpirite.transform.localScale;
		fdEvent.scaleTo = senderSpirite.transform.localScale*scale;
		fdEvent.scaleSwitchMode = true;
		// Always loops, so time -1 keeps pulsing until StopFade; any other time gives that many
		// round trips.
		fdEvent.loop = true;
		fdEvent.switchingScale = fdEvent.scaleTo;
		fdEvent.time = time;
		fdEvent.startFrame = currentFrame;
		fdEvent.relive = relive;
		fdEvent.lerpKey = lerpKey;
		fdEvent.frameCount = frameCount;
		fdEventList.Add(fdEvent);
	}

	///用于改变图片颜色，并最终还原的情况
	public void AddColorFade(UIWidget senderSpirite,Color tweenColor, int time,int frameCount,float lerpKey ,bool relive){
		if(containSenderSpirite(senderSpirite))
			return;
		fadeEvent fdEvent = new fadeEvent();
		fdEvent.senderSpirit = senderSpirite;
		fdEvent.fromColor = senderSpirite.color;
		fdEvent.tweenColor = tweenColor;
		fdEvent.colorSwitchMode = true;
		// With time -1, the fade goes to tweenColor once and ends at the first boundary.
		if(time == -1)
			fdEvent.loop = false;
		else
			fdEvent.loop = true;
		fdEvent.switchingTo = tweenColor;		
		fdEvent.time = time;
		fdEvent.startFrame = currentFrame;
		fdEvent.frameCount = frameCount;
		fdEvent.lerpKey = lerpKey;
		fdEvent.relive = relive;
		fdEventList.Add(fdEvent);
	}
	
	public void AddColorFade(GameObject senderObject,Color tweenColor,bool relive,int frameCount){
		if(containSenderObject(senderObject))
			return;
		fadeEvent fdEvent = new fadeEvent();
		fdEvent.senderObject = senderObject;
		// Reading renderer.material gives this object its own material instance, so other users of
		// the shared material are unaffected.
		fdEvent.fromColor = senderObject.renderer.material.color;
		fdEvent.tweenColor = tweenColor;
		fdEvent.colorSwitchMode = true;
		// One-shot, so frameCount alone sets when it ends and restores. lerpKey keeps the record's
		// default of 12.
		fdEvent.loop = false;
		fdEvent.switchingTo = tweenColor;		
		fdEvent.time = -1;
		fdEvent.startFrame = currentFrame;
		fdEvent.relive = relive;
		fdEvent.frameCount = frameCount;
		fdEventList.Add(fdEvent);
	}

	/// <summary>
	/// Looping colour fade that keeps lerpKey 12 and relive true from the record's defaults.
	/// </summary>
	public void AddColorFade(GameObject senderObject,Color tweenColor, int time,int frameCount){
		if(containSenderObject(senderObject))
			return;
		fadeEvent fdEvent = new fadeEvent();
		fdEvent.senderObject = senderObject;
		fdEvent.fromColor = senderObject.renderer.material.color;
		fdEvent.tweenColor = tweenColor;
		fdEvent.colorSwitchMode = true;
		fdEvent.loop = true;
		fdEvent.switchingTo = tweenColor;		
		fdEvent.time = time;
		fdEvent.startFrame = currentFrame;
		fdEvent.frameCount = frameCount;
		fdEventList.Add(fdEvent);
	}
	
	public bool containSenderObject(GameObject senderObject){
		// Null or destroyed objects count as absent, so callers may pass either.
		if(!senderObject)
			return false;
		for(int i=0;i<fdEventList.Count;i++){
			if(fdEventList[i].senderObject == senderObject)
				return true;		
		}
		return false;
	}

	public bool containSenderSpirite(UIWidget senderSpirite){
		if(!senderSpirite)
			return false;
		for(int i=0;i<fdEventList.Count;i++){
			if(fdEventList[i].senderSpirit == senderSpirite)
				return true;		
		}
		return false;
	}

	/// <summary>
	/// Restores and removes entries driven by this object.
	/// </summary>
	public void StopFade(GameObject senderObject){
		for(int i=0;i<fdEventList.Count;i++){
			if(fdEventList[i].senderObject == senderObject)
				reliveAndRemoveFDEvent(fdEventList[i]);
		}
	}

	/// <summary>
	/// Restores and removes entries driven by this widget.
	/// </summary>
	public void StopFade(UIWidget senderSpirite){
		for(int i=0;i<fdEventList.Count;i++){
			if(fdEventList[i].senderSpirit == senderSpirite)
				reliveAndRemoveFDEvent(fdEventList[i]);
		}
	}
}
