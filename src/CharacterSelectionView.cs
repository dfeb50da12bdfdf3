using UnityEngine;

public class CharacterSelectionView : TackMobile {
	// Use this for initialization
	void Start () {
		// At least two panels are needed to measure the spacing between items.
		if(itemPanels.Length < 2){
			return;
		}
		
		esView = GetComponent<EasyScrollView>();
		//we got an item panel (the character nonSlected and characters selected) first to decide the interval;
		unitWidth = Mathf.Abs((itemPanels[1].transform.position - itemPanels[0].transform.position).x);
		
		esView.positionMax = transform.position;
		// Scroll range spans from the current position back by one unit per extra item; with 5
		// panels that is 4 units.
		esView.positionMin = esView.positionMax - unitWidth*(itemPanels.Length - 1) * transform.right;
	}
}
