/*
 * Once in Start, picks the active or inactive sprite for this badge icon from the accomplished
 * flag for the grandparent BadgeMenu's region and level.
 */
using UnityEngine;

public class BadgeMenuIconIdentifier : BadgeIconIdentifier {
	
	void Start () {
		BadgeMenu badgeMenu = transform.parent.parent.GetComponent<BadgeMenu>();
		if (BadgeManager.Instance.IsBadgeAccomplished(badgeMenu.region, badgeMenu.level, badge)) {
			transform.GetComponent<tk2dSprite>().SetSpriteIdByName(activeSpriteID);
		} else {
			transform.GetComponent<tk2dSprite>().SetSpriteIdByName(deactiveSpriteID);
		}
	}
}
