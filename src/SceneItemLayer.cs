/*
 * Spawns at most one sceneItem on a random walk guide point of this platform's PlatformLink, with
 * a chance set by appearProb. The item is raised onto a walk obstacle when the point lies within
 * one's footprint, and it is destroyed with this object.
 */
using UnityEngine;

public class SceneItemLayer : MonoBehaviour
{
    public GameObject sceneItem;
    private GameObject _SceneItem;
    private PlatformLink pLink;

    [Range(1, 100)]
    public float appearProb = 50f;
    int randomMax;
    int id;

    void Start()
    {
        if(GameObject.FindGameObjectWithTag("SceneItem"))
        {
            return;
        }//只有一个地图物品会出现
        pLink = GetComponent<PlatformLink>();
        // Draws from count*100/appearProb values and places the item only when the draw hits a
        // point index, so the chance is about appearProb percent; e.g. 10 points at 50 give
        // randomMax 20, and ids 0 to 9 place the item.
        randomMax=Mathf.RoundToInt(pLink.walkGuidarPoints.Count*100/appearProb);
        id=Random.Range(0,randomMax);
        if(id<pLink.walkGuidarPoints.Count)
        {
            Vector3 position=pLink.walkGuidarPoints[id].position+sceneItem.transform.position;
            Quaternion rotation=Quaternion.LookRotation(pLink.walkGuidarPoints[id].up,pLink.walkGuidarPoints[id].forward);
            for(int i=0;i<obstacleWalkCollider_Listener.ow_ListenerList.Count;i++)
            {
                Collider walkCollider=obstacleWalkCollider_Listener.ow_ListenerList[i].bListener.safeBox;
                Vector3 comparePoint=pLink.walkGuidarPoints[id].position;
                // Moves the test point to the box's center height so only its horizontal position
                // is checked against the obstacle's safeBox.
                comparePoint.y=walkCollider.bounds.center.y;
                if(walkCollider.bounds.Contains(comparePoint))
                {
                    // Raises the item by the full box height; only the first matching obstacle
                    // counts.
                    position.y+=walkCollider.bounds.size.y;
                    break;
                }
            }
            _SceneItem = Instantiate(sceneItem, position, rotation) as GameObject;
        }
    }
    void OnDestroy()
    {
        Destroy(_SceneItem);
    }
}
