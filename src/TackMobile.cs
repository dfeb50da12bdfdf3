/*
 * Turns horizontal mouse drags into one-item steps of an EasyScrollView, and every frame fires an
 * event that runs TackEvent. startAction must run before Update, because it fetches the scroll
 * view and sets its range and the step width.
 */
using UnityEngine;

public class TackMobile : MonoBehaviour {
	
	private Vector3 began;
	
	private Vector3 ended;
	
	public GameObject[] itemPanels;
	
	protected EasyScrollView esView;
	
	public Transform center;
	
	protected float unitWidth;
	
	private float beganx = -1.0f;
	
	private float endedx = -1.0f;
	
	protected event executeCondition ecEvent;
	void Start () 
	{
		startAction();
		this.ecEvent += TackEvent;
	}
	
	public void startAction()
	{
		esView = GetComponent<EasyScrollView>();
		Vector3 center = Vector3.zero;
		for(int i = 0 ; i < itemPanels.Length ; i ++)
		{
			center += itemPanels[i].transform.position;
		}
		
		if(itemPanels.Length == 0)
		{
			return ;
		}
		
		center /= itemPanels.Length;
		
		esView.positionMax = this.transform.position;
		
		Vector3 offset = this.transform.position - center;
		
		// For example, with panels at x 0, 2 and 4, this object at 0 and center at 1: the mean is
		// 2, the offset is -2, positionMin.x = 2 - 2 - 2 = -2, and unitWidth is 1.
		esView.positionMin = 2*this.center.position - center + offset;
		
		unitWidth = Mathf.Abs((this.center.position - itemPanels[0].transform.position).x);
	}
	
	public void TackEvent()
	{
		int Repeat = PlayerPrefs.GetInt("Tack");		
		// Releases the UI root when "Tack" is still 0 or no game is active, then stores 1 under
		// "Tack".
		if (Repeat == 0|| !GameManager.instance.isGameActive())
		{			
			NGUIDelloc.getMyDelloc().ReleasePanel(this.transform.root.gameObject);
			Repeat = 1;
			PlayerPrefs.SetInt("Tack",Repeat);
		}
	}

	void Update ()
	{
		
		if(ecEvent != null)
		{
			ecEvent();
		}
		
		// Presses and releases that happen while the view is ranging are never recorded.
		if(esView.isRanging)
		{
			return ;
		}
		
		// The value -1 marks an unset press or release. A completed pair is cleared on the next
		// frame, so one drag scrolls only once.
		if(beganx != -1.0f && endedx != -1.0f)
		{
			beganx = -1.0f;
			endedx = -1.0f;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			began = Input.mousePosition;
			beganx = began.x;
		}
		if(Input.GetMouseButtonUp(0))
		{
			ended = Input.mousePosition;
			endedx = ended.x;
		}
		if(beganx == -1.0f || endedx == -1.0f)
		{
		    return ;
		}
		
		if(Mathf.Abs(beganx - endedx) < 0.2F)
		{
			return ;
		}

		
		// A leftward drag ranges by -unitWidth over 0.5 and a rightward one by +unitWidth. Drags
		// shorter than 0.2 pixels never reach here.
		if(beganx > endedx)
		{
			esView.RangeLR(-unitWidth,0.5F);
		}
		
		if(beganx < endedx)
		{
			esView.RangeLR(unitWidth,0.5F);
		}
	}

}
