/*
 * On Start, picks one propInfo at random, loads its material from Resources at resourcePath plus
 * materialPath, applies it to this renderer and sets the PowerUpObject to the matching type.
 */
using UnityEngine;
[System.Serializable]
public class propInfo
{
    public string materialPath;
    public PowerUpTypes puTypes;
}
public class SceneItemListener : MonoBehaviour
{
    public sceneItemType siType;
    public string resourcePath;
    public propInfo[] pInfos = new propInfo[0];
    [HideInInspector]
    public float[] probabilities=new float[0];
    
    void Start()
    {
        // pInfos must be non-empty, or the indexing throws.
        int id = Random.Range(0,pInfos.Length);
        Material loadMaterial=Resources.Load(resourcePath+pInfos[id].materialPath) as Material;
        renderer.material=loadMaterial;
        PowerUpObject pObject=GetComponent<PowerUpObject>();
        pObject.powerUpType=pInfos[id].puTypes;
    }
}
