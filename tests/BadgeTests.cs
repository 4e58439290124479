using UnityEngine;
using Xunit;
using B = BadgeManager.Badge;

public class BadgeTests : GameTest
{
	// records what ClickableObject sends to its object
	class Clicks : MonoBehaviour
	{
		public string got = "";
		void OnClickableObjectClicked(Vector2 position) { got += "clicked "; }
		void OnClickableObjectUp() { got += "up"; }
	}

	static BadgeManager Badges => Get<BadgeManager>();

	[Fact]
	public void BadgesAreSavedByTheirLevelIdAndCounted()
	{
		Badges.SaveBadge(B.SAFETY, BadgeManager.GetBadgeId("Region2Level5", B.SAFETY));
		Badges.SaveBadge(B.CARPROOF, BadgeManager.GetBadgeId("Region2Level5", B.CARPROOF));
		Badges.SaveBadge(B.MATERIAL, BadgeManager.GetBadgeId("region1level0", B.MATERIAL));
		Assert.True(Logged("Flurry: event Badge Safety {level=Region2Level5}"));
		Assert.True(Badges.IsBadgeAccomplished(2, 5, B.SAFETY));
		Assert.False(Badges.IsBadgeAccomplished(2, 5, B.TRUCKPROOF));
		Assert.Equal(2, Badges.GetAccomplishedBadgeCountForLevel(2, 5));
		Assert.Equal(1, Badges.GetAccomplishedBadgeCount(1));
		Get<PlayerProfile>().cheatedBadges = 4;
		Badges.SaveBadge(B.CARPROOF, "Level3_CARPROOF");
		Badges.SaveBadge(B.CARPROOF, "Region1Level");
		Assert.Equal(2, Log.FindAll(l => l.Contains("_UpdateBadge: Invalid id")).Count);
		Assert.Equal(7, Badges.GetAllAccomplishedBadgeCount());
	}

	[Fact]
	public void RankFollowsTheBadgeCountAndIsLocalized()
	{
		Assert.Equal("Apprentice", Badges.GetCurrentRank());
		Get<PlayerProfile>().cheatedBadges = 10;
		Assert.Equal(1, Badges.GetCurrentRankIndex());
		Get<PlayerProfile>().cheatedBadges = 159;
		Assert.Equal("Bridge Master", Badges.GetCurrentRank());
		Assert.False(Badges.AllBadgesAccomplished());
		Assert.Equal("", Badges.GetRankFromIndex(-1));
		Assert.Equal(0, Badges.GetBadgesRequiredForRegion(0));
		Assert.Equal(120, Badges.GetBadgesRequiredForRegion(9));
	}

	[Fact]
	public void AccomplishAndResetAllBadges()
	{
		Badges.AccomplishAllBadges();
		Assert.True(Badges.AllBadgesAccomplished());
		BadgeManager.SetIsRankAccomplishedMessageShown(3, true);
		Get<PlayerProfile>().hasShownAllBadgesAccomplishedMessage = true;
		Get<PlayerProfile>().cheatedBadges = 2;
		Restart();
		Assert.True(BadgeManager.IsRankAccomplishedMessageShown(3));
		Badges.ResetBadges();
		Assert.Equal(0, Badges.GetAllAccomplishedBadgeCount());
		Assert.False(BadgeManager.IsRankAccomplishedMessageShown(3));
		Assert.False(Get<PlayerProfile>().hasShownAllBadgesAccomplishedMessage);
	}

	[Fact]
	public void OverviewAndRegionScreensShowTheBadges()
	{
		Badges.SaveBadge(B.SAFETY, "Region2Level5_SAFETY");
		Badges.SaveBadge(B.CARPROOF, "Region0Level1_CARPROOF");
		Get<PlayerProfile>().NotifyLevelAccomplished(1, 7, 1, 10, false);
		Run("scene Overview");
		Assert.Contains("text=\"Total badges: 2\"", Line("TotalBadgeCount"));
		Assert.Equal("RegionBadgeCount0 text=\"1/40\" renderer", Line("RegionBadgeCount0").Trim());
		Assert.Equal("RegionBadgeCount2 text=\"1/40\" renderer", Line("RegionBadgeCount2").Trim());
		Assert.Equal("RegionBadgeCountImage1 sprite=region_badges", Line("RegionBadgeCountImage1").Trim());
		Assert.Equal("RegionBadgeCountImage3 sprite=region_badges", Line("RegionBadgeCountImage3").Trim());
		Get<LevelLoader>().currentLevel = 5;
		Run("scene Region2");
		Assert.Contains("sprite=badge_safety ", Line("SAFETY"));
		Assert.Contains("sprite=badge_carproof_inactive ", Line("CARPROOF"));
		Assert.Contains("text=\"Max 2000\"", Line("BadgeText_MONEYMAXMONEY"));
		Assert.Contains("text=\"Max 50%\"", Line("BadgeText_SAFETYMAXFORCE"));
		Assert.DoesNotContain("renderer", Line("MaterialElementsIcon"));
	}

	[Fact]
	public void BadgeLimitsAreReadFromTheLevelPrefabs()
	{
		ProfileTests.Boot("EntryScene", () =>
			{
				EntrySceneBuilder.Build();
				LevelController level = GameObject.Find("BridgeConstructorApplication").GetComponent<BadgeManager>().levelControllers[21].FindChild("LevelController").GetComponent<LevelController>();
				level.MoneyTotalAvailable = 3000;
				level.maxForceForSavetyBadge = 0.25f;
				level.maxMoneyForSavetyBadge = 2500;
				level.materialBadgeOptions = LevelController.MaterialBadgeOptions.USE_ELEMENTS;
				level.maxElementsForMaterialBadge = 6;
				level.canUseCableForMaterialBadge = false;
			}, "StartMenu");
		Get<LevelLoader>().currentLevel = 5;
		Run("scene Region2");
		Assert.Contains("text=\"Max 3000\"", Line("BadgeText_MONEYMAXMONEY"));
		Assert.Contains("text=\"Max 25%\"", Line("BadgeText_SAFETYMAXFORCE"));
		Assert.Contains("text=\"Max 2500\"", Line("BadgeText_SAFETYMAXMONEY"));
		Assert.Contains("text=\"\"", Line("BadgeText_MATERIALMAXMONEY"));
		Assert.Contains("text=\"Max 6\"", Line("BadgeText_MATERIALMAXELEMENTS"));
		Assert.Contains("sprite=material_cable_inactive", Line("Cable"));
		Assert.Contains("sprite=material_wood ", Line("Wood"));
		Assert.DoesNotContain("renderer", Line("MaterialMoneyIcon"));
		Assert.Contains("renderer", Line("MaterialElementsIcon"));
	}

	[Fact]
	public void BadgeMenuClosesOnATapAndClickableObjectSendsItsMessages()
	{
		Run("scene Region0");
		Clicks clicks = GameObject.Find("BadgeMenu").AddComponent<Clicks>();
		Run("tap 100 700");
		Assert.Equal("", clicks.got);
		Assert.Null(Line("BadgeMenu"));
		Run("scene Region0");
		clicks = GameObject.Find("BadgeMenu").AddComponent<Clicks>();
		Run("tap 512 284");
		Assert.Equal("clicked up", clicks.got);
		Assert.Null(Line("BadgeMenu"));
	}

	[Fact]
	public void PlayerPrefsHelperKeepsTheRegion0Level7Flag()
	{
		Assert.False(PlayerPrefsHelper.IsRegion0Level7AccomplishedMessageShown());
		PlayerPrefsHelper.SetIsRegion0Level7AccomplishedMessageShown(true);
		Restart();
		Assert.True(PlayerPrefsHelper.IsRegion0Level7AccomplishedMessageShown());
		PlayerPrefsHelper.SetIsRegion0Level7AccomplishedMessageShown(false);
		Assert.False(PlayerPrefsHelper.IsRegion0Level7AccomplishedMessageShown());
		PlayerPrefsHelper.SetIsRegion0Level7AccomplishedMessageShown(true);
		PlayerPrefsHelper.ResetRegion0Level7AccomplishedMessageShown();
		Assert.False(UnityEngine.PlayerPrefs.HasKey(PlayerPrefsHelper.showRegion0Level7AccomplishedOnceID));
	}
}
