/*
 * Caches prefabs by Resources folder and serves them by folder and object name. Awake sets the
 * static instance and calls LoadAll on every obstacleInfo, so lookups need Awake to have run. Both
 * getObject methods return the first match or null.
 */
using UnityEngine;

[System.Serializable]
public class obstacleInfo
{
    public string folderName;
    private GameObject[] obstacleList;
    public void LoadAll()
    {
        obstacleList = Resources.LoadAll<GameObject>(folderName);
    }
    public GameObject getObject(string objName)
    {
        for (int i = 0; i < obstacleList.Length; i++)
        {
            if(obstacleList[i].name == objName)
            {
                return obstacleList[i];
            }
        }
        return null;
    }
}
public class V_Obstacle_Manager : MonoBehaviour 
{
    public obstacleInfo[] oInfos;
    public static V_Obstacle_Manager instance;
    void Awake()
    {
        instance = this;
        for(int i = 0;i<oInfos.Length;i++)
        {
            oInfos[i].LoadAll();
        }
    }
    public GameObject getObject(string folderName,string objName)
    {
        for(int i = 0;i<oInfos.Length;i++)
        {
            // Only the first entry with this folder name is searched; a later entry with the same
            // folder is never reached.
            if(oInfos[i].folderName == folderName)
            {
                return oInfos[i].getObject(objName);
            }
        }
        return null;
    }
}
