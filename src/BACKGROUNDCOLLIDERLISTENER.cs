using UnityEngine;

public class BACKGROUNDCOLLIDERLISTENER : MonoBehaviour {


		/// <summary>
		/// The ui sprites.
		/// </summary>
		UISprite[] uiSprites;

		
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
				
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update ()
		{
				// This rescans every frame, so "Background" sprites created later also get a
				// BoxCollider. Sprites that already have any collider are left alone.
				uiSprites = GetComponentsInChildren<UISprite> ();
				for (int i = 0; i < uiSprites.Length; i++) {
						if(uiSprites[i].name == "Background" && !uiSprites[i].collider){
								uiSprites[i].gameObject.AddComponent<BoxCollider> ();
						}
				}
		}
}
