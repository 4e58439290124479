using UnityEngine;

// Hides the money or elements visualisation of material icons if they arn't used
public class BadgeMenuMaterialBadgeIconVisualization : MonoBehaviour {

	public enum MaterialProperties {
		MONEY,
		ELEMENTS
	}
	public MaterialProperties materialProperty;

	void Start () {
		UpdateBadgeMaterialIcon ();
	}

	// Called when first enabled or re-enabled.
	void OnEnable () {
		UpdateBadgeMaterialIcon ();
	}

	/// <summary>
	/// The BadgeMenu is the direct parent. The renderer is only ever disabled here, so an icon that
	/// has been hidden stays hidden when the object is re-enabled.
	/// </summary>
	private void UpdateBadgeMaterialIcon () {
		BadgeMenu menu = transform.parent.GetComponent<BadgeMenu> ();
		if (materialProperty == MaterialProperties.MONEY) {
			// A value of 0 or below means money is not a limit for this badge.
			if (BadgeManager.Instance.GetMaterialBadgeMaxMoney (menu.region, menu.level) <= 0) {
				GetComponent<Renderer>().enabled = false;
			}
		} else if (materialProperty == MaterialProperties.ELEMENTS) {
			if (BadgeManager.Instance.GetMaterialBadgeMaxElements (menu.region, menu.level) <= 0) {
				GetComponent<Renderer>().enabled = false;
			}
		}
	}
}
