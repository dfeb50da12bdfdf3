/*
 * Drives two volume bars backed by PlayerPrefs. Start loads "SetMusic01" (default 1.0) and
 * "SetMusic02" (default 0.5) into the sprites' fill. While the left button is held, Update maps
 * the pointer into world space, updates whichever bar it lies over and has AudioManager reapply
 * its background music settings.
 */
using UnityEngine;
using System.Collections;

public class SlideControl : MonoBehaviour {
	
	public UISprite Volme_02;
	public UISprite Volme_02_2;
	public GameObject left;
	public GameObject right;
	private float leftpos;
	private float rightpos;
	private float beganx;
	private float begany;
	private Vector3 began;
	private Vector3 viewportPoint;
	private bool needWait = false;
	void Start()
	{		
		float musicVolume = PlayerPrefs.GetFloat("SetMusic01", 1.0f);
		Volme_02.fillAmount = musicVolume;
		float effectVolume = PlayerPrefs.GetFloat("SetMusic02", 0.5f);
		Volme_02_2.fillAmount = effectVolume;
	}
	void Update () {
		if(Input.GetMouseButton(0))
		{
			viewportPoint = new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0.0f);
			// The camera on this object does the viewport-to-world conversion. Both bars are tried
			// every frame, and setMusic skips any bar the point is not over.
			Vector3 worldPoint = camera.ViewportToWorldPoint(new Vector3(viewportPoint.x, viewportPoint.y, 0.0f));
			setMusic(Volme_02,worldPoint,"SetMusic01");
			setMusic(Volme_02_2,worldPoint,"SetMusic02");
			AudioManager.instance.setBgMusicProperties();
		}
	}
	public bool contains(Vector3 world, UISprite setter)
	{
		// The strict comparisons exclude the collider edges, so a click never produces a fill of
		// exactly 0 or 1.
		bool xPass = world.x < setter.collider.bounds.max.x && world.x > setter.collider.bounds.min.x;
		bool yPass = world.y < setter.collider.bounds.max.y && world.y > setter.collider.bounds.min.y;
		return xPass && yPass;
	}
	
	public void setMusic(UISprite setter,Vector3 world,string param)
	{
		world.z =(setter.transform.position.z);
		if(!contains(world,setter))
		{
			return ;
		}
		float nowLen = world.x - setter.collider.bounds.min.x;
		float total = setter.collider.bounds.size.x;
		// For example, with bounds min x of -1, width 2 and pointer x of 0.5, the fill is 1.5 / 2
		// = 0.75, and that value is also saved.
		setter.fillAmount = nowLen / total;
		PlayerPrefs.SetFloat(param,setter.fillAmount);
	}
	
	IEnumerator setQuality(UISprite setter,Vector3 world,string param)
	{
		world.z =(setter.transform.position.z);
		if(!contains(world,setter) || this.needWait)
		{
			yield break ;
		}
		this.needWait = true;
		float nowLen = world.x - setter.collider.bounds.min.x;
		float total = setter.collider.bounds.size.x;
		float value = nowLen / total;
		float targetAmount = 0.0f;
		// Snaps to three steps: 0.25 or less gives 0, below 0.75 gives 0.5, and anything else
		// gives 1. For example, 0.3 becomes 0.5.
		if(value <= 0.25f)
		{
			targetAmount = 0.0f;
		}
		else if(value > 0.25f && value < 0.75f)
		{
			targetAmount = 0.5f;
		}
		else
		{
			targetAmount = 1.0f;
		}		
		setter.fillAmount = targetAmount;
		
		PlayerPrefs.SetFloat(param,targetAmount);
		
		this.needWait = false;
	}
}
