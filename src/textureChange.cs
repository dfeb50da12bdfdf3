/*
 * Shows one texture from a Resources folder on this object's material, chosen by an index that
 * MonoRecordListener loads at start and Save writes back; live instances are kept in tChangeList.
 */
using UnityEngine;
using System.Collections.Generic;

/*脚本功能：动态修改材质
*/

public class textureChange : MonoBehaviour {
	private MonoRecordListener mrListener;
	private int index;								//当前材质的序号
	private Texture[] textures;						//选择的材质文件夹下所有resource材质
	public string targetPath= "KartCharacter/BOY/BROW";			//材质对象
	public static textureChange operatingChange= null;
	public static List<textureChange> tChangeList= new List<textureChange>();		//统一管理，在重置时防止位置错乱
	public Texture[] selectedTextures{
		get{
			return textures;
		}
	}

	/*System Method
	*初始化，此方法无从外部操作为方便，必须在代理类中配置
	*/
	void Start () {
		textures= Resources.LoadAll<Texture>(targetPath);
		mrListener= MonoRecordListener.getMyListener();
		// The stored index is used directly as an array index, so it must lie within the loaded
		// textures.
		index= mrListener.getInt(gameObject, "Texture");					//读取当前材质id
		renderer.material.mainTexture= textures[index];						//更换材质
		tChangeList.Add(this);												//添加到集合
	}

	/*自行根据材质集合返回一个材质
	*/
	public Texture targetTexture(){
		return textures[index];
	}

	/*通过传递id来更换材质
	*/
	public void changeIndex(int targetIndex){
		// The change is not persisted until Save is called.
		index= targetIndex;
		renderer.material.mainTexture= textures[targetIndex];
	}
	
	/*保存，使用monoreocrdListener应为配置文件限制，会有一定资源池大小*/
	public void Save(){
		//save texture
		mrListener.Save(gameObject, "Texture", index.ToString());
	}

	/*结束时从集合中移除自身
	*/
	void OnDestroy(){
		tChangeList.Remove(this);
	}
}
