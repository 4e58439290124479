/*
 * Hides this renderer in Start unless the region set in the Inspector is active in PlayerProfile.
 */
using UnityEngine;

public class RegionBadgeCountImage : MonoBehaviour {

	public int region;
	
	private tk2dTextMesh _text;
	
	void Start () {	
		_UpdateRendering();
	}
	
	private void _UpdateRendering () {
		bool isActiveRegion = PlayerProfile.Instance.IsActiveRegion(this.region);
		GetComponent<Renderer>().enabled = isActiveRegion;
	}
}
