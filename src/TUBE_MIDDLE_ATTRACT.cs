using UnityEngine;

public class TUBE_MIDDLE_ATTRACT : MonoBehaviour {
	private PlayerControllerHelper pcHelper;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		pcHelper = PlayerControllerHelper.instance;
		// While the player is regressing on this piece, sideways input is cancelled and sideways
		// movement is frozen on the current piece.
		if( !pcHelper.Regression( GetComponent<PlatformLink>( ) ) ){
			return ;
		}
		pcHelper.moveHorizontalByAcceleration(0);
		pcHelper.CurrentPlatform.freezeHorMove = true;
	}
}
