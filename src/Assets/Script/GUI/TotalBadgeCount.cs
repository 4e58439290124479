/*
 * Shows the overall badge total, including cheated badges, once in Start.
 */
using UnityEngine;

public class TotalBadgeCount : MonoBehaviour {

	private tk2dTextMesh _text;
	
	void Start () {	
		_text = GetComponent<tk2dTextMesh>();
		if (_text == null) {
			Debug.LogError("No tk2dTextMesh component added to "+ name);
		}
		
		_UpdateBadgeCount();
	}
	
	private void _UpdateBadgeCount () {
		int badgeCount = BadgeManager.Instance.GetAllAccomplishedBadgeCount();
		// Index {1} puts the localized label first, giving "label: count".
		_text.text = string.Format("{1}: {0}", badgeCount, Localizer.Text("LC_TotalBadges"));
		_text.Commit();
	}
}
