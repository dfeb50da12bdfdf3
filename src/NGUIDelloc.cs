/*
 * Tracks the scene's NGUI widgets in a static list and destroys them, with textures unset, when
 * panels are released, when delloc runs or before another level loads. The list outlives any one
 * instance. Init rebuilds it by rescanning the active scene objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIDelloc : MonoBehaviour {

	private static NGUIDelloc nDelloc;

	private static List<UIWidget> spriteInscene = new List<UIWidget>();

	public static NGUIDelloc getMyDelloc(){
		return nDelloc;
	}

	void Awake(){
		nDelloc = this;
	}

	// Use this for initialization
	void Start () {
		GameObject[] currObjects = (GameObject[])FindObjectsOfType(typeof(GameObject));
		for(int i = 0; i < currObjects.Length; i++){
			UIWidget sprite = currObjects[i].GetComponent<UIWidget>();
			// Only the first UIWidget on each object is picked up.
			if(sprite && !spriteInscene.Contains(sprite)){
				spriteInscene.Add(sprite);
			}
		}
	}

	public void Init(){
		spriteInscene.Clear();
		Start();
	}
	
	public void ActivePanel(GameObject Panel){
		Panel.SetActive(true);
		// Rescans after activating, since the earlier scan did not find inactive objects.
		Init();
	}

	public void ReleasePanel(GameObject Panel){
		UIWidget[] spriteList = Panel.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget sprite in spriteList){
			ReleaseSprite(sprite);
		}
		Destroy(Panel);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void delloc(){
		for(int i = 0; i < spriteInscene.Count; i++){
			UITexture texture = spriteInscene[i] as UITexture;
			if(texture){
				texture.mainTexture = null;
			}
			DestroyImmediate(spriteInscene[i]);
			spriteInscene.RemoveAt(i);
			// Keeps i at 0, so each pass takes the next remaining widget.
			i--;
		}
	}

	public void ReleaseSprite(UIWidget sprite){
		if(!sprite){
			return;
		}
		UITexture texture = sprite as UITexture;
		if(texture){
			texture.mainTexture = null;
		}
		spriteInscene.Remove(sprite);
		GameObject ActionObject = sprite.gameObject;
		Destroy(sprite);
		Destroy(ActionObject);
	}

	public void GotoLevel(int level){
		spriteInscene.Clear();
		UIRoot[] roots = FindObjectsOfType<UIRoot>();
		for(int i = 0; i < roots.Length; i++){
			ReleasePanel(roots[i].gameObject);
		}
		Application.LoadLevel(level);
	}
}
