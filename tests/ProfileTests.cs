using System;
using System.IO;
using System.Reflection;
using TordeRel.UnlockCode;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProfileTests : GameTest
{
	string ProfilePath
	{
		get { return PlayerProfile.GetPersistentProfilePath(dataDir); }
	}

	static PersistentProfile Read(string path)
	{
		PersistentProfile profile;
		Assert.True(PlayerProfile.Deserialize(path, out profile));
		return profile;
	}

	// quits, leaves the profile an older game wrote, and starts again
	void StartWith(PersistentProfile old)
	{
		Run("quit");
		PlayerProfile.Serialize(ProfilePath, old);
		Start();
	}

	// starts from the scene NAME that build makes (as the editor can), runs until scene UNTIL is up
	internal static void Boot(string name, Action build, string until)
	{
		Engine.Reset();
		Engine.RegisterScene(name, build);
		SceneManager.LoadScene(name);
		Assert.Equal("", Commands.RunUntilSceneIsActive(until));
	}

	[Fact]
	public void NewPlayerProfileIsSavedAndReadBackWhole()
	{
		PersistentProfile saved = Read(ProfilePath);
		int credits;
		Assert.True(saved.ingameCredits.Get(out credits));
		Assert.Equal(2, credits);
		Assert.Equal(4, saved.saveGameVersion);
		PlayerProfile profile = Get<PlayerProfile>();
		profile.NotifyLevelAccomplished(1, 2, 2, 700, false);
		profile.NotifyDoubleTapTutorialDisplayed();
		profile.NotifyOverviewTutorialPassed();
		File.Delete(ProfilePath);
		Run("pause");
		Assert.True(File.Exists(ProfilePath));
		File.Delete(ProfilePath);
		Restart();
		Assert.False(Logged("Upgrading"));
		saved = Read(ProfilePath);
		Assert.Equal(32, saved.levelProfiles.Length);
		Assert.Equal(5, saved.levelProfiles[10].badges.Length);
		Assert.Equal(4, saved.hasShownRankAccomplishedMessage.Length);
		profile = Get<PlayerProfile>();
		Assert.Equal(700, profile.GetHighScore(1, 2));
		Assert.True(profile.IsTruckAccomplished(1, 2, false));
		Assert.True(profile.WasDoubleTapTutorialDisplayed() && profile.IsOverviewTutorialPassed());
		Run("quit");
		File.WriteAllText(ProfilePath, "not a profile");
		Start();
		Assert.Equal("not a profile", File.ReadAllText(ProfilePath + ".bak"));
		Assert.Equal(4, Read(ProfilePath).saveGameVersion);
	}

	[Fact]
	public void ProfileIsSavedOnlyWhenRunningFromTheEntryScene()
	{
		Run("quit");
		File.Delete(ProfilePath);
		Boot("Region0Level0", EntrySceneBuilder.Build, "Region0Level0");
		Run("pause", "quit");
		Assert.False(File.Exists(ProfilePath));
	}

	[Fact]
	public void TamperedCreditsAreLoggedAndSetToZero()
	{
		PersistentProfile old = Read(ProfilePath);
		typeof(ProtectedInt).GetField("_value", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(old.ingameCredits, 50);
		StartWith(old);
		Run("level 0 0", "press Ok", "press UnlockFreeBuildModeButton");
		Assert.True(Logged("Invalid inGameCredits value"));
		Assert.True(Logged("No ingame credits left"));
		Assert.Equal(0, Get<PlayerProfile>().ingameCredits);
	}

	[Fact]
	public void PassingALevelWithTheTruckRecordsProgressAndReportsScores()
	{
		Run("level 0 4", "drag 204.8 384 512 384", "drag 512 384 819.2 384", "press SimulateButton", "press TruckButton", "move Truck 7 0.5", "frames 5");
		PlayerProfile profile = Get<PlayerProfile>();
		Assert.True(profile.IsTruckAccomplished(0, 4, false));
		Assert.Equal(1200, profile.GetHighScore(0, 4));
		Assert.Equal(1f / 8, profile.GetCompletionPercentage(0));
		Assert.Equal(1200, GamesService.scores["Region0"]);
		Assert.Equal(1200, GamesService.scores["Overall"]);
	}

	[Fact]
	public void ScoresVehiclesAndFreeBuildModeAreKeptApart()
	{
		PlayerProfile profile = Get<PlayerProfile>();
		profile.NotifyLevelAccomplished(0, 7, 2, 900, true);
		Assert.True(profile.IsTruckAccomplished(0, 7, true));
		Assert.False(profile.IsAccomplished(0, 7, false));
		Assert.Equal(0.5f / 8, profile.GetCompletionPercentage(0));
		Assert.True(profile.IsActiveRegion(1));
		Assert.False(profile.IsActiveRegion(2));
		Assert.Equal(1, profile.IsNewHighScoreAndReset());
		profile.NotifyLevelAccomplished(0, 7, 1, 800, false);
		Assert.Equal(0, profile.IsNewHighScoreAndReset());
		Assert.Equal(0.75f / 8, profile.GetCompletionPercentage(0));
		profile.NotifyLevelAccomplished(0, 7, 1, 950, false);
		Assert.Equal(2, profile.IsNewHighScoreAndReset());
		Assert.Equal(950, profile.GetGlobalScore());
		profile.NotifyLevelUnaccomplished(0, 7);
		Assert.Equal(0, profile.GetHighScore(0, 7));
		Assert.True(profile.IsAccomplished(0, 7, true) && !profile.IsAccomplished(0, 7, false));
		Assert.Throws<ArgumentException>(() => profile.NotifyLevelAccomplished(0, 0, 0, 1, false));
		Assert.Throws<ArgumentException>(() => profile.NotifyLevelAccomplished(0, 0, 1, -1, false));
		Assert.Throws<ArgumentException>(() => profile.IsActiveRegion(4));
	}

	[Fact]
	public void FinishingTheGameUnlockingAllLevelsAndReset()
	{
		PlayerProfile profile = Get<PlayerProfile>();
		profile.NotifyLevelAccomplished(3, 7, 1, 10, false);
		Assert.True(profile.IsLastLevelFinishedAndReset(false));
		Assert.True(profile.IsLastLevelFinishedAndReset());
		Assert.False(profile.IsLastLevelFinishedAndReset());
		for (int g = 0; g < 32; g++)
		{
			profile.NotifyLevelAccomplished(g / 8, g % 8, 2, 10, false);
			Assert.Equal(g == 31, profile.IsGameCompletedWithTrucksAndReset(false));
		}
		profile.NotifyLevelUnaccomplished(3, 7);
		Assert.False(profile.IsGameCompletedWithTrucksAndReset());
		profile.ingameCredits = 5;
		Get<LevelLoader>().currentLevel = 3;
		Get<RegionLoader>().currentRegion = 1;
		profile.Reset(true);
		Assert.Equal(5, profile.ingameCredits);
		Assert.False(profile.IsAccomplished(0, 0, true));
		Assert.Equal(-1, Get<LevelLoader>().currentLevel);
		Assert.Equal(-1, Get<RegionLoader>().currentRegion);
		profile.Reset(false);
		Assert.Equal(2, profile.ingameCredits);
		profile.UnlockAllLevels();
		Assert.True(profile.IsRegionTruckAccomplished(3, true));
		Assert.False(profile.IsRegionAccomplished(0, false));
	}

	[Fact]
	public void AllLevelsUnlockedOnTheEntrySceneUnlocksEveryLevel()
	{
		Boot("EntryScene", () =>
			{
				EntrySceneBuilder.Build();
				GameObject.Find("BridgeConstructorApplication").GetComponent<PlayerProfile>().allLevelsUnlocked = true;
			}, "StartMenu");
		Assert.True(Get<PlayerProfile>().IsRegionTruckAccomplished(3, true));
	}

	[Fact]
	public void Version2ProfileMovesRegions0To3IntoTheEightLevelLayout()
	{
		var old = new PersistentProfile();
		old.Initialize(4, 6);
		old.saveGameVersion = 2;
		old.ingameCredits.Set(9);
		old.levelProfiles[3].maxScore = 300;
		old.levelProfiles[6 + 2].vehiclePassedID = 2;
		string bridge = Get<SavegameController>().GetSavegamePath(dataDir, 0, 3, 0) + ".bridge";
		Directory.CreateDirectory(Path.GetDirectoryName(bridge));
		File.WriteAllText(bridge, "");
		StartWith(old);
		PlayerProfile profile = Get<PlayerProfile>();
		Assert.True(Logged("Upgrading savegames"));
		Assert.Equal(300, profile.GetHighScore(0, 7));
		Assert.True(profile.IsTruckAccomplished(1, 5, false));
		Assert.True(Get<SavegameController>().HasSavegame(0, 7, 0));
		Assert.False(Get<SavegameController>().HasSavegame(0, 3, 0));
		// the upgrade runs to the end: version 4 with the free credits, no old folder left, not run again
		Assert.False(Logged("[Error]"));
		Assert.Equal(4, Read(ProfilePath).saveGameVersion);
		Assert.Equal(2, profile.ingameCredits);
		Assert.Empty(Directory.GetDirectories(dataDir, "*_old"));
		Log.Clear();
		Restart();
		Assert.False(Logged("Upgrading savegames"));
	}

	[Fact]
	public void Version3ProfileTakesBadgesAndMessagesFromPlayerPrefs()
	{
		PlayerPrefs.SetInt("Region2Level5_SAFETY", 1);
		PlayerPrefs.SetInt("cbs", 7);
		PlayerPrefs.SetInt("AllBadgesAccomplishedMessageShown", 1);
		PlayerPrefs.SetInt("ReachedRankMessageShown2", 1);
		var old = new PersistentProfile();
		old.Initialize(4, 8);
		old.saveGameVersion = 3;
		StartWith(old);
		Assert.True(Get<BadgeManager>().IsBadgeAccomplished(2, 5, BadgeManager.Badge.SAFETY));
		Assert.Equal(8, Get<BadgeManager>().GetAllAccomplishedBadgeCount());
		Assert.True(Get<PlayerProfile>().hasShownAllBadgesAccomplishedMessage);
		Assert.True(BadgeManager.IsRankAccomplishedMessageShown(1));
		Assert.False(BadgeManager.IsRankAccomplishedMessageShown(0));
		Assert.Equal(4, Read(ProfilePath).saveGameVersion);
	}

	[Fact]
	public void ServiceCodeAccomplishesTheLevelsBeforeTheGivenOne()
	{
		Assert.False(ServiceCodeHandler.HandleServiceCode("UNLOCK-2"));
		Assert.True(ServiceCodeHandler.HandleServiceCode("UNLOCK-2-3"));
		PlayerProfile profile = Get<PlayerProfile>();
		Assert.True(profile.IsRegionAccomplished(0, false));
		Assert.True(profile.IsAccomplished(1, 1, false));
		Assert.False(profile.IsAccomplished(1, 2, true));
		Assert.Equal(1, Read(ProfilePath).levelProfiles[9].vehiclePassedID);
		Assert.Equal(10, profile.cheatedBadges);
		Assert.True(ServiceCodeHandler.HandleServiceCode("UNLOCK-2-1"));
		Assert.Equal(10, profile.cheatedBadges);
	}
}
