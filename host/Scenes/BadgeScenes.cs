using System;
using UnityEngine;
using static SceneKit;

// The overview and the region screens with their badge widgets.
public static class BadgeScenes
{
	public static void Register()
	{
		Engine.RegisterScene("Overview", Overview);
		for (int r = 0; r < RegionLoader.NUMBER_OF_REGIONS; r++)
		{
			int region = r;
			Engine.RegisterScene("Region" + r, () => Region(region));
		}
	}

	static void Overview()
	{
		Transform root = TitleScreen("Overview", "Overview");
		Label(root, "TotalBadgeCount", 0, 280, "").gameObject.AddComponent<TotalBadgeCount>();
		for (int r = 0; r < RegionLoader.NUMBER_OF_REGIONS; r++)
		{
			RegionCount(root, r, -300 + 200 * r);
		}
	}

	// The region's screen shows the badges of the level last chosen (level 0 at first); a tap closes them.
	static void Region(int r)
	{
		Transform root = TitleScreen("Region" + r, "Region " + (r + 1));
		Label(root, "TotalBadgeCount", 0, 280, "").gameObject.AddComponent<TotalBadgeCount>();
		RegionCount(root, r, 0);
		LevelBadges(root, r, Mathf.Max(0, LevelLoader.Instance.currentLevel));
	}

	static void RegionCount(Transform root, int r, float x)
	{
		Sprite(root, "RegionBadgeCountImage" + r, x, 200, "region_badges").gameObject.AddComponent<RegionBadgeCountImage>().region = r;
		Label(root, "RegionBadgeCount" + r, x, 160, "").gameObject.AddComponent<RegionBadgeCount>();
	}

	static void LevelBadges(Transform root, int r, int l)
	{
		GameObject go = Make("BadgeMenu", root, 0, -100, GUI);
		Box(go, 600, 300);
		BadgeMenu menu = go.AddComponent<BadgeMenu>();
		menu.region = r;
		menu.level = l;
		menu.registerFingerEvents = true;
		go.AddComponent<ClickableObject>();
		Transform t = go.transform;
		Label(t, "LevelName", 0, 130, "Level " + (l + 1));

		Transform icons = Make("Icons", t, 0, 60, GUI).transform;
		foreach (BadgeManager.Badge badge in Enum.GetValues(typeof(BadgeManager.Badge)))
		{
			string id = "badge_" + badge.ToString().ToLowerInvariant();
			BadgeMenuIconIdentifier icon = Sprite(icons, badge.ToString(), -200 + 100 * (int)badge, 0, id + "_inactive", id).gameObject.AddComponent<BadgeMenuIconIdentifier>();
			icon.badge = badge;
			icon.activeSpriteID = id;
			icon.deactiveSpriteID = id + "_inactive";
		}

		foreach (BadgeText.BadgeDescriptions d in Enum.GetValues(typeof(BadgeText.BadgeDescriptions)))
		{
			Label(t, "BadgeText_" + d, -240 + 80 * (int)d, 0, "").gameObject.AddComponent<BadgeText>().badgeToDescribe = d;
		}

		Transform materials = Make("Materials", t, 0, -60, GUI).transform;
		string[] names = { "Wood", "Steel", "Concrete", "Cable" };
		for (int i = 0; i < names.Length; i++)
		{
			string id = "material_" + names[i].ToLowerInvariant();
			BadgeMaterial material = Sprite(materials, names[i], -150 + 100 * i, 0, id + "_inactive", id).gameObject.AddComponent<BadgeMaterial>();
			material.idActive = id;
			material.idDeactive = id + "_inactive";
		}

		Sprite(t, "MaterialMoneyIcon", -100, -120, "icon_money").gameObject.AddComponent<BadgeMenuMaterialBadgeIconVisualization>().materialProperty = BadgeMenuMaterialBadgeIconVisualization.MaterialProperties.MONEY;
		Sprite(t, "MaterialElementsIcon", 100, -120, "icon_elements").gameObject.AddComponent<BadgeMenuMaterialBadgeIconVisualization>().materialProperty = BadgeMenuMaterialBadgeIconVisualization.MaterialProperties.ELEMENTS;
	}
}
