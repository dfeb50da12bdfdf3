/*
 * Editor context-menu action that goes through each connect listener of the linked
 * flyOver_RoutineSpell, finds its JBOX child and immediately deletes that child's mesh collider.
 */
using UnityEngine;

public class BoxSimplify : MonoBehaviour {

    [ContextMenu("碰撞体优化")]
    public void collisionOptimization()
    {
        for (int i = 0; i < forSpell.connectListeners.Length; i++)
        {
            Transform target = null;
            target = forSpell.connectListeners[i].transform.Find("JBOX");
            MeshCollider mCollider = target.collider as MeshCollider;
            // Children whose collider is not a MeshCollider are left untouched.
            if (!mCollider) continue;

            Vector3 max = mCollider.bounds.max;
            Vector3 min = mCollider.bounds.min;

            DestroyImmediate(mCollider);
        }
    }

	public flyOver_RoutineSpell forSpell;
}
