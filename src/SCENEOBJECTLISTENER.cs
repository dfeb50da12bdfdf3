/*
 * Singleton holding lists of scene and collidable objects that callers register, plus a start-up
 * object and the current platform; reset clears only the two lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCENEOBJECTLISTENER : MonoBehaviour 
{
	public static SCENEOBJECTLISTENER instance;
    /// <summary>
    /// Entries pile up, duplicates included, until reset.
    /// </summary>
    List<SceneObject> sceneObjectList = new List<SceneObject>();
    List<CollidableObject> collidableObjectList = new List<CollidableObject>();
	
	
    PlatformObject currentPlatform;
    GameObject startUpObject;
	void Awake()
    {
        instance = this;
	}
    // Use this for initialization
	void Start () 
    {
	
	}
	
    public void addSceneObject(SceneObject sObject)
    {
        sceneObjectList.Add(sObject);
    }
	
    public void addCollidableObject(CollidableObject cObject)
    {
        collidableObjectList.Add(cObject);
    }
    public void reset()
    {
        sceneObjectList.Clear();
        collidableObjectList.Clear();
    }
    public void setStartUpObj(GameObject startUp)
    {
        startUpObject = startUp;
    }
    public void setCurrentPlatform(PlatformObject pObject)
    {
        // Setting the same platform again returns early; otherwise the field is simply replaced.
        if (pObject == currentPlatform)
        {
            return;
        }
        if (currentPlatform)
        {
        }
        currentPlatform = pObject;
    }
	
}
