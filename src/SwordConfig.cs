/*
 * Edit-mode tool that parks swordTransform under a chosen parent for previewing. The first Update
 * with a sword records the sword's current parent, local position and local angles as
 * defaultParentInfo. After that, the sword is restored to that default each frame while
 * preViewTransform is empty. Otherwise, the first pInfos entry whose parentTransform equals
 * preViewTransform supplies the parent and local pose. Start clears preViewTransform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SwordConfig : MonoBehaviour
{
	public Transform swordTransform;
	public parentInfo defaultParentInfo;
	public Transform preViewTransform;
	public parentInfo[] pInfos;
	void Start ()
	{
		preViewTransform = null;
	}
	

	void Update ()
	{
		if (!swordTransform)
			return;
		// A default whose parentTransform is null, such as a sword at the scene root, is captured
		// again on every frame.
		if (defaultParentInfo == null || defaultParentInfo.parentTransform == null) {
			defaultParentInfo = new parentInfo ();
			defaultParentInfo.parentTransform = swordTransform.parent;
			defaultParentInfo.localPosition = swordTransform.localPosition;
			defaultParentInfo.localEulerAngles = swordTransform.localEulerAngles;
		} else {
			if (!preViewTransform) {
				if (defaultParentInfo != null && defaultParentInfo.parentTransform != null) {
					swordTransform.parent = defaultParentInfo.parentTransform;
					swordTransform.localPosition = defaultParentInfo.localPosition;
					swordTransform.localEulerAngles = defaultParentInfo.localEulerAngles;
					return;
				}
			}
			
			for (int i = 0; i < pInfos.Length; i++) {
				if (pInfos [i].parentTransform == preViewTransform) {
					swordTransform.parent = pInfos [i].parentTransform;
					swordTransform.localPosition = pInfos [i].localPosition;
					swordTransform.localEulerAngles = pInfos [i].localEulerAngles;
					break;
				}
			}
		}
	}
}
