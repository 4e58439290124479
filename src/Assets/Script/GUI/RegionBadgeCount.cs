/*
 * Shows a region's earned badges out of its total and hides the text when the region is not
 * active; both are set once in Start.
 */
using UnityEngine;

public class RegionBadgeCount : MonoBehaviour {

	private int region;
	
	private tk2dTextMesh _text;
	
	void Start () {	
		_text = GetComponent<tk2dTextMesh>();
		if (_text == null) {
			Debug.LogError("No tk2dTextMesh component added to "+ name);
		}
		
		int result = 0;
		// The region comes from digits in the GameObject name, and each digit overwrites the one
		// before, so Region3Count gives 3 and a name containing 12 gives 2.
		for(int i = 0; i < name.Length; i++) {
			if (int.TryParse(name[i].ToString(), out result)) {
				this.region = result;
			}
		}
		
		_UpdateBadgeCount();
		_UpdateRendering();
	}
	
	private void _UpdateBadgeCount () {
		int badgeCount = BadgeManager.Instance.GetAccomplishedBadgeCount(this.region);
		// This count leaves out cheatedBadges.
		_text.text = badgeCount + "/" + BadgeManager.Instance.GetBadgeCountPerRegion();
		_text.Commit();
	}
	
	private void _UpdateRendering () {
		bool isActiveRegion = PlayerProfile.Instance.IsActiveRegion(this.region);
		GetComponent<Renderer>().enabled = isActiveRegion;
	}
}
