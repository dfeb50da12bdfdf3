/*
 * A drag-scrolled list that shows a window of lInfos through a fixed set of itManagers. Update
 * turns a mouse drag in the editor, a first-touch drag on mobile, or a constant auto drift into
 * vertical motion. Each whole unitHeight of displacement becomes a startIndex step, which is
 * clamped and re-rendered, and the steps consumed are taken back out of the position. At either
 * end of the list movement is damped through groove. When the pointer is released, the position
 * eases back to StartPosition. The clamp, render and page checks are wired through events, so
 * subclasses can add their own handlers.
 */
using UnityEngine;

public class PropGroove : MonoBehaviour {
    protected Vector3 StartPosition;
	protected Vector3 CurrentPosition = Vector3.zero ;
    public float unitHeight;
    public Transform unitUp;
    public Transform unitDown;
    protected bool needwait ;
    protected bool canControl;
    protected bool autoMove;
    
    protected Vector3 preMousePosition ;
    public float heightKey_Min = 0.05f ;
    public float heightKey_Max = 0.93f;
    public float speed = 0.1f;
    public float autoMoveSpeed = 0.1f;
    public float mobileAutoMoveSpeed = 0.2f;
	protected float autoMoveKey = 1f;
	
	protected float groove = 1f;
	public float groovePow = 5f;
	public float mobileGroovePow = 1f;

    public LevelInfo[] lInfos ;
    public itemManager[] itManagers ;
    protected int startIndex = 0;
    
    void Start(){
        StartPosition = transform.position ;
        // Update invokes these events without null checks and depends on these subscriptions.
        itRenders += RenderItems ;
        itRenders(startIndex);
        csIndex += indexClamp ;
        puEnable += isPageUpEnable;
        pdEnable += isPageDownEnable;
    }

    protected delegate void itemRenderers (int startIndex);
    protected event itemRenderers itRenders  ;
    
	protected delegate void ClampStartIndex ();
	protected event ClampStartIndex csIndex ;

    public void indexClamp(){
        // startIndex ranges 0 to lInfos minus itManagers; with 10 infos and 4 managers that is
        // 0 to 6.
        startIndex = lInfos.Length>itManagers.Length? Mathf.Clamp(startIndex,0,lInfos.Length-itManagers.Length) : 0;
    }

    protected delegate bool pageUpEnable ();
    protected delegate bool pageDownEnable ();

    protected event pageUpEnable puEnable;
    protected event pageDownEnable pdEnable;

    public bool isPageUpEnable(){
        // Page up is possible while items remain past the visible window; with 10 infos and 4
        // managers that holds for startIndex 0 to 5.
        return lInfos.Length>itManagers.Length && startIndex < lInfos.Length-itManagers.Length;
    }
    public bool isPageDownEnable(){
        return lInfos.Length>itManagers.Length && startIndex > 0;
    }
    
    void Update () 
	{    
        float distanceAsY = 0;
        if(canControl){
            if(Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXEditor){
                if(Input.GetMouseButtonDown(0)){
                    // A drag start is recorded only when the pointer is between heightKey_Min and
                    // heightKey_Max.
                    if(Input.mousePosition.y >heightKey_Min){
                        if(Input.mousePosition.y <heightKey_Max){
                            preMousePosition = Input.mousePosition;
                        }
                    }
                }

                if(Input.GetMouseButton(0)){
                    // The drag is the pointer delta since the last frame times speed; with speed
                    // 0.1, a 50-pixel move gives 5 units before damping.
                    distanceAsY = (Input.mousePosition-preMousePosition).y*speed;
                    preMousePosition = Input.mousePosition;
                    // groove^groovePow damps the motion; groove 0.5 with power 5 scales it by
                    // about 0.031.
                    transform.Translate(0,distanceAsY*Mathf.Pow(groove,groovePow),0);
                }

                if(Input.mousePosition.y >heightKey_Min){
                    if(Input.mousePosition.y <heightKey_Max){
                        CurrentPosition = transform.position;
                    }
                }
            }

            if(Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer ){
                if(Input.touchCount >0) {
                    if(Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        if(Input.GetTouch(0).position.y >heightKey_Min){
                            if(Input.GetTouch(0).position.y <heightKey_Max){
                                Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                                distanceAsY = (touchDeltaPosition.y)*speed;
                                transform.Translate(0,distanceAsY*Mathf.Pow(groove,groovePow),0);
                                CurrentPosition = transform.position;
                            }
                        }
                    }
                }
            }
        }else if(autoMove){
            float tempautoMoveSpeed = Application.platform == RuntimePlatform.Android ||
                                        Application.platform == RuntimePlatform.IPhonePlayer ? mobileAutoMoveSpeed:autoMoveSpeed;
            
            // The auto drift is negative, so it moves downward each frame, scaled by autoMoveKey.
            distanceAsY = -tempautoMoveSpeed*speed*autoMoveKey;
            transform.Translate(0,distanceAsY*Mathf.Pow(groove,groovePow),0);
            CurrentPosition = transform.position;
        }
        
        // The cast truncates toward zero: with unitHeight 2, an offset of 4.5 gives 2 steps and
        // -4.5 gives -2.
        int unitIndex = (int)((CurrentPosition-StartPosition).y/unitHeight);
        startIndex += unitIndex ;
		csIndex();
        itRenders(startIndex);
        bool puResult = puEnable();
        bool pdResult = pdEnable();
        // When the list can still page in the drag direction, the consumed steps come off the
        // position, so the content shifts instead of the panel and damping is reset.
        if((puResult&&distanceAsY>0) || (pdResult&&distanceAsY<0)){
            groove = 1f ; 
            CurrentPosition.y -= unitIndex*unitHeight;
        }else if(!puResult && distanceAsY>0 && canControl){
            if(Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXEditor){
				// At an end, damping grows with pointer height: at three quarters of the screen
				// groove is 0.25, which with power 5 scales motion by about 0.001.
				groove = 1f - Mathf.Clamp(Mathf.Abs(Input.mousePosition.y)/Screen.height,0f,1f);
			}else if(Application.platform == RuntimePlatform.Android ||
                        Application.platform == RuntimePlatform.IPhonePlayer ){
                if(Input.touchCount>0) {
					if(Input.GetTouch(0).phase == TouchPhase.Moved)
					{
                        groove = 1f - Mathf.Clamp(Mathf.Abs(Input.GetTouch(0).position.y)/Screen.height,0f,1f);
                    }
                }
			}
		}else if(!pdResult && distanceAsY<0 && canControl){
            if(Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXEditor){
				// Downward damping uses the distance from the top edge instead.
				groove = 1f - Mathf.Clamp(Mathf.Abs(Input.mousePosition.y-Screen.height)/Screen.height,0f,1f);
			}else if(Application.platform == RuntimePlatform.Android ||
                        Application.platform == RuntimePlatform.IPhonePlayer ){
                if(Input.touchCount>0) {
					if(Input.GetTouch(0).phase == TouchPhase.Moved)
					{
                        groove = 1f - Mathf.Clamp(Mathf.Abs(Input.GetTouch(0).position.y-Screen.height)/Screen.height,0f,1f);
                    }
                }
			}
		}
        
		if(Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor){
			if(!Input.GetMouseButton(0)&&!autoMove){
				// With no input, the panel moves 15% of the remaining distance back toward its
				// start each frame.
				CurrentPosition = Vector3.Lerp(CurrentPosition,StartPosition,0.15f);
            }
        }
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer ){
			if(Input.touchCount<=0&&!autoMove) {
				CurrentPosition = Vector3.Lerp(CurrentPosition,StartPosition,0.15f);
			}
		}
        
		// Translate has lasting effect only when CurrentPosition picked it up, because the
		// transform is overwritten here every frame.
		transform.position = CurrentPosition ;
	}

    public void RenderItems(int startIndex){
        for(int i= 0 ;i<itManagers.Length;i++){
            // Managers beyond the end of lInfos are deactivated.
            if(startIndex+i < lInfos.Length ){
                itManagers[i].gameObject.SetActive(true);
                itManagers[i].RenderItem(lInfos[startIndex+i]);
            }else {
                itManagers[i].gameObject.SetActive(false);
                continue ;
            }
        }
    }
    
    [ContextMenu ("计算Unit高度")]
    public void VoculateUnitValue(){
        // An editor context action that measures unitHeight as the vertical gap between the two
        // marker transforms.
        unitHeight = unitUp.position.y - unitDown.position.y ;
    }
}
