/*
 * Editor helpers run from the component's context menu, acting on the hierarchy under
 * refferenceRoot. AsynBox copies this object's BoxCollider center and size onto each object under
 * refferenceRoot that has the same name, and ShutShadow turns off shadow casting and receiving on
 * each MeshRenderer under that root.
 */
using UnityEngine;

public class BoxColliderFix : MonoBehaviour {
    public Transform refferenceRoot;

    [ContextMenu("同步")]
    public void AsynBox()
    {
        BoxCollider selfBox = GetComponent<BoxCollider>();
        if (!selfBox)
            return;
        // The root itself is included in the search, inactive objects are not because
        // includeInactive is left false, and name matches without a BoxCollider are skipped.
        Transform[] allTransforms = refferenceRoot.GetComponentsInChildren<Transform>();
        for (int a = 0; a < allTransforms.Length; a++)
        {
            if (allTransforms[a].name == name)
            {
                BoxCollider refferBox = allTransforms[a].GetComponent<BoxCollider>();
                if (!refferBox)
                    continue;
                refferBox.center = selfBox.center;
                refferBox.size = selfBox.size;
            }
        }
    }

    [ContextMenu("关闭阴影")]
    public void ShutShadow()
    {
        MeshRenderer[] meshRenders = refferenceRoot.GetComponentsInChildren<MeshRenderer>();
        for (int a = 0; a < meshRenders.Length; a++)
        {
            meshRenders[a].castShadows = false;
            meshRenders[a].receiveShadows = false;
        }
    }
}
