/*
 * Shows an active or inactive sprite for one material icon in the badge menu, depending on whether
 * that level's material badge allows the material this GameObject is named after. The BadgeMenu
 * two parents up supplies region and level, and BadgeManager supplies the permission; the sprite
 * is refreshed on enable and again in Start.
 */
using UnityEngine;

public class BadgeMaterial : MonoBehaviour {
	
	public string idActive;
	public string idDeactive;
	
	private BadgeMenu _badgeMenu;
	private tk2dSprite _sprite;
	
	void Start () {
		_badgeMenu = transform.parent.parent.GetComponent<BadgeMenu>();
		_sprite = transform.GetComponent<tk2dSprite>();
		
		UpdateBadgeMaterials();
	}
	
	// Called when first enabled or re-enabled.
	void OnEnable() {
		_badgeMenu = transform.parent.parent.GetComponent<BadgeMenu>();
		_sprite = transform.GetComponent<tk2dSprite>();
		
		UpdateBadgeMaterials();
	}
	
	/// <summary>
	/// The GameObject name must match Wood, Steel, Concrete or Cable exactly; any other name shows
	/// the inactive sprite.
	/// </summary>
	public void UpdateBadgeMaterials () {
		bool usable = false;
		if (this.name == "Wood") {
			if (BadgeManager.Instance.GetMaterialBadgeCanUseWood(_badgeMenu.region, _badgeMenu.level)) {
				usable = true;	
			}
		} else if (this.name == "Steel") {
			if (BadgeManager.Instance.GetMaterialBadgeCanUseSteel(_badgeMenu.region, _badgeMenu.level)) {
				usable = true;	
			}
		} else if (this.name == "Concrete") {
			if (BadgeManager.Instance.GetMaterialBadgeCanUseConcrete(_badgeMenu.region, _badgeMenu.level)) {
				usable = true;	
			}
		} else if (this.name == "Cable") {
			if (BadgeManager.Instance.GetMaterialBadgeCanUseCable(_badgeMenu.region, _badgeMenu.level)) {
				usable = true;	
			}
		}
		
		if (usable) {
			_sprite.SetSpriteIdByName(idActive);
		} else {
			_sprite.SetSpriteIdByName(idDeactive);	
		}	
	}
}
