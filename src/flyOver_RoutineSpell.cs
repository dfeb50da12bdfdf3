/*
 * Holds the ordered connect listeners of a flyover platform. currentConnect serves them by
 * clIndex, which climbWallWait advances through AddIndex. Once the array is used up, it returns
 * the main object's end listener once and null after that. It registers LastConnectPoint with the
 * platform link. On a relive on this platform it resets the index, rebuilds the start path from
 * the main key and recentres the slot and camera. Context-menu actions build or clear the start
 * path.
 */
using UnityEngine;
using System.Collections;

public class flyOver_RoutineSpell : MonoBehaviour {

	public GameObject mainThreadObject;
	public string mainThreadKey;
	public string mainThreadEndkey;
	public platformPathListener[] connectListeners;
    private int clIndex;
    private bool mainThreadEndCalled;
    public CliffPointGetter cpGetter;

    protected CharacterReliveListener crListener { get { return CharacterReliveListener.instance; } }
    protected PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    public platformPathListener currentConnect
    {
        // The getter has a side effect: the first read past the array marks the end as returned,
        // so later reads give null.
        get
        {
            platformPathListener clistener=null;
            if(clIndex < connectListeners.Length)
            {
                clistener = connectListeners[clIndex];
            }
            else if(!mainThreadEndCalled)
            {
                clistener = getPPListenerFromMain(mainThreadEndkey);
                mainThreadEndCalled = true;
            }
            return clistener;
        }
    }

    public void AddIndex()
    {
        clIndex++;
    }

    /// <summary>
    /// True from the first consumed connect until the end listener has been handed out.
    /// </summary>
    public bool isOnTheWall() { return clIndex > 0 && !mainThreadEndCalled; }

	// Use this for initialization
	IEnumerator Start () {
        PlatformLink pLink = GetComponent<PlatformLink>();
        pLink.gpc_Event += LastConnectPoint;
        while (!pcHelper || !crListener){
            yield return null;
        }
        crListener.rEvent += OnCharacterRelive;
	}

    void OnDestroy()
    {
        crListener.rEvent -= OnCharacterRelive;
    }

    void OnCharacterRelive()
    {
        PlatformLink pLink = GetComponent<PlatformLink>();
        // Only a relive on this platform resets the sequence.
        if (pcHelper.CurrentPlatform != pLink) return;
        pLink.autoLinkNext = false;
        clIndex = 0;
        mainThreadEndCalled = false;
        insertStartPoints();
        pcHelper.changeSlot(0);
        Camera004Listener.instance_004.exitSpeedUpCamera(0.25f);
    }

    public platformPathListener getPPListenerFromMain(string key)
    {
        platformPathListener[] pplListeners=mainThreadObject.GetComponents<platformPathListener>();
        for (int i = 0; i < pplListeners.Length; i++)
        {
            // The first component whose pathDictionary equals key wins; no match gives null.
            if (pplListeners[i].pathDictionary == key)
                return pplListeners[i];
        }
        return null;
    }

    public Transform LastConnectPoint()
    {
        platformPathListener clistener = getPPListenerFromMain(mainThreadEndkey);
        var guidarlist = clistener.walkPointList;
        // The last walk point of the end listener's path.
        return guidarlist[guidarlist.Count - 1].transform;
    }

	[ContextMenu("一键输入初始路段")]
	public void insertStartPoints(){
        // Clears first so repeated inserts do not duplicate points.
        clearStartPoints();
		PlatformLink pLink=GetComponent<PlatformLink>();
		pLink.addRange(getPPListenerFromMain(mainThreadKey));
	}
	
	[ContextMenu("一键清空路段")]
	public void clearStartPoints(){
        PlatformLink pLink = GetComponent<PlatformLink>();
        // Copies before clearing so the transforms can still be visited. Only those named
        // walkGuidar* are destroyed; the rest are just dropped from the list.
        Transform[] trans = pLink.walkGuidarPoints.ToArray();
        pLink.walkGuidarPoints.Clear();
        for (int i = 0; i < trans.Length; i++){
            if (trans[i].name.StartsWith("walkGuidar")){
                DestroyImmediate(trans[i].gameObject);
            }
        }
    }

}
