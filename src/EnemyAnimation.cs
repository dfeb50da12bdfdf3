/*
 * Animates an enemy by swapping textures on frameRenderer on a timer. When a death renderer is
 * set, the frames and the death texture come from ValidDatas after a random pick, made per
 * platform if the root has a PlatformLink. RemoveEnemy shows the death renderer, asks rootObject
 * to fly out and destroys this object.
 */
using UnityEngine;

public class EnemyAnimation : MonoBehaviour {
	[HideInInspector]
	public Transform rootObject;//被消灭的时候删除

	public Texture[] animTextures;
    //animation frame display components
	public Renderer frameRenderer;
	public float frameDur = 0.1f;

    //index to see which frame is now.
	private int animIndex;
    public Renderer deathRenderer;

	// Use this for initialization
	void Start () {
		if(deathRenderer!=null){
            
			PlatformLink pLink=transform.root.GetComponent<PlatformLink>();
			if(pLink){
				ValidDatas.instance.RandomTexInfo(pLink);
			}else{
				ValidDatas.instance.RandomTexInfo();
			}

			animTextures=ValidDatas.instance.enemyAnimTextures;
			deathRenderer.material.mainTexture=ValidDatas.instance.DeathTexture;
		}
		// With no frames there is nothing to cycle, so no timer is started.
		if(animTextures.Length==0)
		{
			return;
		}
		InvokeRepeating("LoopFrames", 0.0f, frameDur);
	}

	void LoopFrames(){
		// Wraps before indexing: with 4 textures, index 4 becomes 0.
		animIndex=animIndex%animTextures.Length;
		frameRenderer.material.mainTexture=animTextures[animIndex]; //纹理替换
		animIndex++;
	}

	public void RemoveEnemy(){
		if(deathRenderer!=null) deathRenderer.enabled = true;
		rootObject.SendMessage("randomRotOut", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
	
	public void StopAnimation(){
		if(animTextures.Length==0){
			return;
		}
		// Stops the LoopFrames timer and leaves the first frame showing.
		CancelInvoke();
		frameRenderer.material.mainTexture=animTextures[0];
	}
}
