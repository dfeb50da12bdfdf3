/*
 * Holds per-platform obstacle placement settings and loads trap prefabs lazily. allTraps calls
 * Resources.LoadAll on TrapPath whenever the cached array is empty, so an empty folder is searched
 * again on every read.
 */
using UnityEngine;
public class ObstacleLayer : MonoBehaviour 
{
    public string obstacleName;
    public float offHeight;
    public string prefabPath = "DR_TEAM";
    public string TrapPath = "Trap";
    [HideInInspector]
    public GameObject obstacle;
    private GameObject[] traps = new GameObject[] { };
    [HideInInspector]
    public GameObject modifyingChild;
    [HideInInspector]
    public int pointIndex;
	public float maxRange = 2f;
    [HideInInspector]
    public float horOff;
    public PlatformLink thisLink
    {
        get
        {
            // Looked up again on each read rather than cached.
            return GetComponent<PlatformLink>();
        }
    }
    public GameObject[] allTraps
    {
        get
        {
            if(traps.Length == 0)
            {
                traps = Resources.LoadAll<GameObject>(TrapPath);
            }
            return traps;
        }
    }
}
