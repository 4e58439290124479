using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TordeRel.GamersNetwork;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// a Chartboost adapter that has more apps cached
	class CachedChartboost : AdProviderImplementation_Chartboost
	{
		public override bool HasCachedMoreApps() { return true; }
	}

	void Opens(string command, string scene)
	{
		Run("scene StartMenu", command, "frames 3");
		Assert.Equal(scene, Scene);
	}

	[Fact]
	public void StartMenuButtonsLoadTheirScreens()
	{
		Run("press PlayButton", "frames 1");
		Assert.Equal("MenuLoadingScreen", Scene);
		Run("frames 1");
		Assert.Equal("Overview", Scene);
		Assert.True(Logged("Flurry: event ButtonPressed {button=PlayGame}"));
		Opens("press CreditsButton", "Credits");
		Assert.True(Logged("{button=Credits}"));
		Opens("press ExitButton", "ExitConfirmation");
		Opens("key Escape", "ExitConfirmation");
		Opens("press RestartGameButton", "RestartConfirmation");
		Assert.True(Logged("{button=RestartGame}"));
	}

	[Fact]
	public void MusicChoiceHoldsAfterARestart()
	{
		Run("press MusicButton");
		Assert.Contains("toggled=true", Line("MusicButton"));
		Assert.False(AudioController.IsMusicEnabled());
		Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled", 1));
		Restart();
		Assert.False(AudioController.IsMusicEnabled());
		Assert.Null(AudioController.currentMusic);
		Assert.Contains("toggled=true", Line("MusicButton"));
		Run("press MusicButton");
		Assert.Equal("Menu_Music", AudioController.currentMusic);
		Assert.Contains("toggled=false", Line("MusicButton"));
	}

	[Fact]
	public void GooglePlayMenuSignsInOpensServicesAndSignsOut()
	{
		Assert.Contains("sprite=button_googleplus", Line("GamersNetworkButton"));
		Run("press GamersNetworkButton", "frames 1");
		Assert.True(GamesService.isSignedIn);
		Assert.Contains("sprite=google_play_games", Line("GamersNetworkButton"));
		Assert.Null(Line("AchievementButton"));
		Run("scene StartMenu");
		Assert.Contains("sprite=google_play_games", Line("GamersNetworkButton"));
		Run("press GamersNetworkButton");
		Assert.Null(Line("MusicButton"));
		GamesService.ReportScore("overall", 42);
		Run("press AchievementButton", "press LeaderboardButton");
		Assert.True(Logged("GamesService: achievements screen"));
		Assert.True(Logged("GamesService: leaderboard (all): overall=42"));
		Run("press GamersNetworkButton");
		Assert.Null(Line("LeaderboardButton"));
		Assert.NotNull(Line("MusicButton"));
		Run("press GamersNetworkButton", "press SignoutButton", "frames 1");
		Assert.False(GamesService.isSignedIn);
		Assert.Null(Line("SignoutButton"));
		Assert.Contains("sprite=button_googleplus", Line("GamersNetworkButton"));
	}

	[Fact]
	public void OtherGamesServiceShowsItsButtonsWhileSignedIn()
	{
		((BridgeConstructorGamersNetwork)GamersNetwork.Instance).androidImplementation = BridgeConstructorGamersNetwork.AndroidGamersNetworkImplementation.AmazonGameCircle;
		Run("scene StartMenu");
		Assert.Null(Line("AchievementButton"));
		Assert.Null(Line("SignoutButton"));
		Run("press GamersNetworkButton", "press GamersNetworkButton", "frames 1");
		Assert.NotNull(Line("AchievementButton"));
		Assert.NotNull(Line("LeaderboardButton"));
		Assert.NotNull(Line("MusicButton"));
		Assert.Single(Log, l => l.Contains("OpenFeint_LogOn"));
		GamersNetwork.Logout();
		Run("frames 1");
		Assert.Null(Line("AchievementButton"));
	}

	[Fact]
	public void FreeVariantCachesEachAdOnceAndAsksForTheStartupAd()
	{
		Assert.Single(Log, l => l.Contains("Chartboost: caching more apps"));
		Assert.Single(Log, l => l.Contains("Chartboost: caching all fullscreen ads"));
		Assert.Single(Log, l => l.Contains("AdMob_FREE_Android: caching all fullscreen ads"));
		Assert.False(Logged("Ogury: caching"));
		Assert.True(Logged("AdMob_FREE_Android: no fullscreen ad cached for Startup"));
		Assert.True(Logged("AdProvider: no fullscreen ad shown at Startup"));
		Assert.Contains("renderer", Line("AppearingBanner"));
		Run("frames 5");
		Assert.Null(Line("MoreGamesButton"));
	}

	[Fact]
	public void FullVariantAndCachedMoreApps()
	{
		typeof(TordeRelApplication).GetField("_isDemoVersion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(BridgeConstructorApplication.Instance, false);
		Engine.RegisterScene("Full", () =>
		{
			MenuScenes.StartMenu();
			GameObject go = new GameObject("Ads");
			go.AddComponent<CachedChartboost>();
			go.AddComponent<AdProviderImplementation_AdMob_FULL>();
			BridgeConstructorAdProvider ads = go.AddComponent<BridgeConstructorAdProvider>();
			ads.adProvider_Fullscreens2 = BridgeConstructorAdProvider.Provider.PlayHaven;
			ads.displayAdsIfNotInstalledWithGooglePlayStore = BridgeConstructorAdProvider.Provider.AdMob;
		});
		Log.Clear();
		Run("scene Full", "frames 1");
		Assert.True(Logged("No Implementation for PlayHaven"));
		Assert.True(Logged("App installed by: "));
		Assert.True(Logged("AdMob_FULL: no fullscreen ad cached for Startup"));
		Assert.False(Logged("CachedChartboost: no fullscreen ad cached"));
		Assert.DoesNotContain("renderer", Line("AppearingBanner"));
		Run("press MoreGamesButton");
		Assert.True(Logged("{button=MoreGames}"));
		Assert.True(Logged("CachedChartboost: no more apps cached"));
	}

	[Fact]
	public void CrossPromotionShowsOnlyWithAPromoURL()
	{
		Assert.Null(Line("BcWerbung"));
		Assert.Null(Line("BcWerbungText"));
		Assert.Null(Line("BgWerbung"));
		Engine.RegisterScene("Promo", () =>
		{
			MenuScenes.StartMenu();
			Object.FindObjectOfType<StartMenuButtonHandler>().promoURL = "http://promo.example";
		});
		Run("scene Promo", "press BcWerbung");
		Assert.NotNull(Line("BgWerbung"));
		Assert.True(Logged("Flurry: event CrossPromoButton"));
		Assert.True(Logged("OpenURL: http://promo.example"));
	}

	[Fact]
	public void DemoSplashScreenPagesAndShop()
	{
		Run("scene DemoSplashScreen", "press KaufenButton");
		Assert.False(Logged("OpenURL"));
		Run("press WeiterButton");
		Assert.DoesNotContain("collider", Line("WeiterButton"));
		Assert.Contains("renderer", Line("KaufenButton"));
		Run("press KaufenButton", "frames 2");
		Assert.True(Logged("OpenURL: " + BridgeConstructorApplication.Instance.shopURLFullVersion_Android));
		Assert.Equal("Overview", Scene);
		Run("scene DemoSplashScreen", "press WeiterButton", "press SpäterButton", "frames 2");
		Assert.Equal("Overview", Scene);
	}

	[Fact]
	public void URLLabelShowsTheWebURLOrHidesItsFrame()
	{
		Assert.Contains("text=\"www.example.com/bridgeconstructor\" renderer", Line("URLLabel"));
		BridgeConstructorApplication.Instance.webURL = null;
		Run("scene StartMenu");
		Assert.DoesNotContain("renderer", Line("URLLabel"));
		Assert.Equal("URLFrame sprite=button_urlframe collider button(enabled=false isEnabled=true toggled=false)", Line("URLFrame").Trim());
	}

	[Fact]
	public void ApplicationLogsItsInfoAndRaisesPauseAndQuitEvents()
	{
		Assert.True(Logged("Flurry: event AppNotGenuine"));
		Assert.True(Logged("Flurry: event AppInfo {version=1.2.1, language=English, systemLanguage=English, packageInstaller=}"));
		List<string> events = new List<string>();
		BridgeConstructorApplication.Instance.ApplicationPauseEvent += p => events.Add("pause " + p);
		BridgeConstructorApplication.Instance.ApplicationQuitEvent += () => events.Add("quit");
		string profile = Path.Combine(dataDir, "Profile.dat");
		File.Delete(profile);
		Run("pause");
		Assert.True(File.Exists(profile));
		Run("resume", "quit");
		Assert.Equal(new[] { "pause True", "pause False", "quit" }, events);
	}

	[Fact]
	public void ExitQuestionAndCreditsGoBackAndYesQuitsSavingTheProfile()
	{
		foreach (string back in new[] { "press NoButton", "key Escape" })
		{
			Opens("press ExitButton", "ExitConfirmation");
			Run(back, "frames 3");
			Assert.Equal("StartMenu", Scene);
		}
		Opens("press CreditsButton", "Credits");
		Run("key Escape", "frames 3");
		Assert.Equal("StartMenu", Scene);
		Opens("press ExitButton", "ExitConfirmation");
		string profile = Path.Combine(dataDir, "Profile.dat");
		File.Delete(profile);
		Run("press YesButton");
		Assert.True(Engine.hasQuit);
		Assert.True(File.Exists(profile));
	}

	[Fact]
	public void RestartQuestionResetsProgressAndBadgesOnYesAndKeepsTheCredits()
	{
		PlayerProfile profile = Get<PlayerProfile>();
		Get<BadgeManager>().SaveBadge(BadgeManager.Badge.CARPROOF, BadgeManager.GetBadgeId("Region0Level0", BadgeManager.Badge.CARPROOF));
		profile.NotifyCurrentLevelAccomplished(1, 100, false);
		profile.ingameCredits = 1;
		Opens("press RestartGameButton", "RestartConfirmation");
		Run("key Escape", "frames 3");
		Assert.Equal(1, Get<BadgeManager>().GetAllAccomplishedBadgeCount());
		Opens("press RestartGameButton", "RestartConfirmation");
		Run("press YesButton", "frames 3");
		Assert.Equal("StartMenu", Scene);
		Run("press PlayButton", "frames 3");
		Assert.Contains("Total badges: 0", Line("TotalBadgeCount"));
		Assert.Equal(0, profile.GetHighScore(0, 0));
		Restart();
		Assert.Equal(1, Get<PlayerProfile>().ingameCredits);
	}

	[Fact]
	public void BannerShowsAfterItsDelayForItsTimeAndAgainAfterTheRepeatTime()
	{
		AppearingBanner.Instance.ShowBanner(5f, 1f, 6f, 9f, 0f);
		// shown at 5 s, hidden at 12 s, shown again at 21 s
		string shown = "";
		foreach (string seconds in new[] { "4.9", "0.2", "6.8", "0.2", "8.8", "0.2" })
		{
			Run("wait " + seconds);
			shown += Line("AppearingBanner").Contains("renderer") ? "1" : "0";
		}
		Assert.Equal("011001", shown);
		AppearingBanner.Instance.ShowBanner(5f, 1f, 6f, 9f, 5.5f);
		Assert.Equal(0.5f, AppearingBanner.Instance.transform.localScale.x, 3);
	}
}
