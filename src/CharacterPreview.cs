/*
 * Positions a character object beside a preview point. setCharacterObj or the Preview context-menu
 * command parents the object under the preview point's parent. Update then rewrites the object's
 * local position, rotation and scale every frame, in the editor as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CharacterPreview : MonoBehaviour {
	
	public GameObject previewObject;
	
	public Transform previewPoint;
	
	public Vector3   characterLocalPos;
	
	public Vector3   characterLocalAngle;
	
	public Vector3   characterLocalScale = new Vector3(1,1,1);
	
	private GameObject characterObject;
	
	void Start () {
	
	}
	
	void Update () {
		// In edit mode a zero vector counts as unset and is copied from previewPoint, so an
		// all-zero pose is overwritten while previewPoint itself is nonzero.
		if(!Application.isPlaying)
		{
			if(characterLocalPos == Vector3.zero && previewPoint)
			{
				characterLocalPos = previewPoint.localPosition;
			}
			if(characterLocalAngle == Vector3.zero && previewPoint)
			{
				characterLocalAngle = previewPoint.localEulerAngles;
			}
		}
		
		if(!characterObject)
		{
			return ;
		}
		
		characterObject.transform.localPosition = characterLocalPos;
		characterObject.transform.localEulerAngles = characterLocalAngle;
		characterObject.transform.localScale = characterLocalScale;
	}
	
	void OnDestroy()
	{
		// In play mode the character is left alone. In the editor it is removed immediately,
		// because deferred Destroy cannot be used there.
		if(Application.isPlaying)
		{
			return ;
		}
		DestroyImmediate(characterObject);
	}
	
	public void setCharacterObj(GameObject chtObj)
	{
		this.characterObject = chtObj;
		this.characterObject.transform.parent = this.previewPoint.parent;
	}
	
	public void unRelateChtObj(GameObject chtObj)
	{
		this.characterObject.transform.parent = null;
		this.characterObject = null;
	}
	
	
	[ContextMenu("预览")]
	public void Preview()
	{
		this.characterObject = Instantiate(this.previewObject, this.previewPoint.position,this.previewPoint.rotation) as GameObject;
		this.characterObject.transform.parent = previewPoint.parent;
	}
	
}
