/*
 * Editor action that resyncs child obstacles with their prefabs. Each direct child named
 * "<name>_Index…" loads the prefab "<sourcePrefabPath>/<name>" from Resources. A temporary copy
 * supplies the root scale and the local position, rotation and scale of each descendant with a
 * matching name. The copy is deleted at the end.
 */
using UnityEngine;

public class prefabReffer : MonoBehaviour {

	public string sourcePrefabPath="Trap";

	[ContextMenu("更新")]
	public void UpdateObstacle(){
		int childCount=transform.childCount;
		for(int i=0; i<childCount; i++){
			Transform childTransform=transform.GetChild(i);
			if(!childTransform.name.Contains("_Index")){
				continue;
			}
			// Example: "Spike_Index3" becomes "Spike", so with the default path the prefab
			// "Trap/Spike" is loaded.
			int findPos=childTransform.name.IndexOf("_Index");
			string transName=childTransform.name.Substring(0, findPos);
			GameObject loadingPrefab=Resources.Load(sourcePrefabPath+"/"+transName) as GameObject;
			if(loadingPrefab==null){
				continue;
			}
			loadingPrefab=Instantiate(loadingPrefab) as GameObject;

			childTransform.localScale=loadingPrefab.transform.localScale;

			Transform[] prefabTransforms=loadingPrefab.GetComponentsInChildren<Transform>();
			Transform[] currentTransforms=childTransform.GetComponentsInChildren<Transform>();
			for(int n=0; n<currentTransforms.Length; n++){
				// GetComponentsInChildren includes the child itself, whose scale is already set,
				// so it is skipped.
				if(currentTransforms[n].name==childTransform.name){
					continue;
				}
				for(int j=0; j<prefabTransforms.Length; j++){
					// The first prefab transform with the same name supplies the values;
					// descendants with no match are left as they are.
					if(prefabTransforms[j].name==currentTransforms[n].name){
						currentTransforms[n].localPosition=prefabTransforms[j].localPosition;
						currentTransforms[n].localRotation=prefabTransforms[j].localRotation;
						currentTransforms[n].localScale=prefabTransforms[j].localScale;
						break;
					}
				}
			}
			DestroyImmediate(loadingPrefab);
		}
	}
}
