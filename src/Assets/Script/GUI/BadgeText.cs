/*
 * Fills a menu text with the limit for one badge condition of the level held by the parent
 * BadgeMenu, refreshed on enable and in Start. Each description reads one BadgeManager getter and
 * puts the localized LC_Max text in front of it.
 */
using UnityEngine;

public class BadgeText : MonoBehaviour {
	
	public enum BadgeDescriptions {
		CARPROOF,
		TRUCKPROOF,
		MONEYMAXMONEY,
		SAFETYMAXMONEY,
		SAFETYMAXFORCE,
		MATERIALMAXMONEY,
		MATERIALMAXELEMENTS	
	}
	
	public BadgeDescriptions badgeToDescribe;
	
	private tk2dTextMesh _text;
	private BadgeMenu badgeMenu;

	void Start () {
		badgeMenu = transform.parent.GetComponent<BadgeMenu>();
		_text = GetComponent<tk2dTextMesh>();
		
		UpdateBadgeText();
	}
	
	// Called when first enabled or re-enabled.
	void OnEnable() {
		badgeMenu = transform.parent.GetComponent<BadgeMenu>();
		_text = GetComponent<tk2dTextMesh>();
		
		UpdateBadgeText();
	}
	
	public void UpdateBadgeText () {
		// CARPROOF and TRUCKPROOF leave the text as it is, but it is still committed below.
		if (badgeToDescribe == BadgeDescriptions.CARPROOF) {
		} else if (badgeToDescribe == BadgeDescriptions.TRUCKPROOF) {
		} else if (badgeToDescribe == BadgeDescriptions.MONEYMAXMONEY) {
			_text.text = Localizer.Text ("LC_Max") + " " + BadgeManager.Instance.GetMoneyBadgeMaxMoney(badgeMenu.region, badgeMenu.level).ToString();
		} else if (badgeToDescribe == BadgeDescriptions.SAFETYMAXFORCE) {
			// The stored force is a fraction. It is scaled to a percentage and rounded half up:
			// 0.756 becomes 75.6 + 0.5 = 76.1, cast to 76, shown as 76%.
			int percentage = (int)(BadgeManager.Instance.GetSafetyBadgeMaxForce(badgeMenu.region, badgeMenu.level) * 100 + 0.5f); 
			_text.text = Localizer.Text ("LC_Max") + " " + percentage + "%";
		} else if (badgeToDescribe == BadgeDescriptions.SAFETYMAXMONEY) {
			_text.text = Localizer.Text ("LC_Max") + " " + BadgeManager.Instance.GetSafetyBadgeMaxMoney(badgeMenu.region, badgeMenu.level);
		} else if (badgeToDescribe == BadgeDescriptions.MATERIALMAXMONEY) {
			int moneyValue = BadgeManager.Instance.GetMaterialBadgeMaxMoney(badgeMenu.region, badgeMenu.level);
			// A limit of 0 marks an unused material limit and clears the text instead of showing a
			// max of 0.
			if (moneyValue > 0) {
				_text.text = Localizer.Text ("LC_Max") + " " + moneyValue.ToString();
			} else {
				_text.text = string.Empty;
			}
		} else if (badgeToDescribe == BadgeDescriptions.MATERIALMAXELEMENTS) {
			int maxElements = BadgeManager.Instance.GetMaterialBadgeMaxElements(badgeMenu.region, badgeMenu.level);
			if (maxElements > 0) {
				_text.text = Localizer.Text ("LC_Max") + " " + maxElements.ToString();
			} else {
				_text.text = string.Empty;
			}
		}
	
		// Commit applies the text change to the mesh.
		_text.Commit();
	}
}
