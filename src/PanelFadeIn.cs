/*
 * Slides a panel from Target to Start when created. It then runs a SHMRangeMent effect of
 * SMHMaxRange for SMHStep seconds, after which it clears MenuClick.mClick so tiles can be clicked
 * again. HideUI, sent by MenuClick's broadcast, waits for both motions and slides back out.
 */
using UnityEngine;
using System.Collections;

public class PanelFadeIn : MonoBehaviour {

	multyTransformConfig mtConfig;
    
    public float SMHMaxRange = 20f;
    public float SMHStep = 2f ;

	public bool isFadingOut {
		get {return mtConfig && mtConfig.needWait ;}
	}
	
    IEnumerator Start() {
        mtConfig = GetComponent<multyTransformConfig>();	
        mtConfig.viewAsTargetStateMent();
		mtConfig.lerpToStatePointInTime("Start",0.25f);
		while(mtConfig.needWait){yield return null;}

        SHMRangeMent.getMyRangeMent().SMHRange(SMHMaxRange,transform,SMHStep);
        yield return new WaitForSeconds(SMHStep);

        // This clears the click lock taken in MenuClick.OnClick.
        MenuClick.mClick = null ;
    }
    
   	IEnumerator HideUI(){
   		while(mtConfig.needWait){yield return null ;}
        while(SHMRangeMent.getMyRangeMent().isInUsing(transform)){yield return null ;}
   		mtConfig.lerpToStatePointInTime("Target",0.25f);
   	}
}
