using UnityEngine;
using static SceneKit;

// The entry scene: the application object with the app-wide singletons and the ad provider.
public static class EntrySceneBuilder
{
	public static void Register()
	{
		Engine.RegisterScene("EntryScene", Build);
	}

	public static void Build()
	{
		GameObject app = Make("BridgeConstructorApplication", null, 0, 0);
		app.tag = "BridgeConstructorApplication";
		BridgeConstructorApplication application = app.AddComponent<BridgeConstructorApplication>();
		application.firstScene = "StartMenu";
		application.applicationVersion = "1.2.1";
		// placeholder addresses: the real ones are not in the code
		application.shopURL_Android = "https://play.google.com/store/apps/details?id=com.example.bcplayground.free";
		application.shopURLFullVersion_Android = "https://play.google.com/store/apps/details?id=com.example.bcplayground";
		application.webURL = "www.example.com/bridgeconstructor";
		application.isStressButtonAvailable = true;

		app.AddComponent<PlayerProfile>().isDebugLogging = true;
		BadgeManager badges = app.AddComponent<BadgeManager>();
		badges.badgesRequiredForRegion = new int[] { 10, 40, 80, 120 };
		for (int i = 0; i < badges.levelControllers.Length; i++)
		{
			int r = i / LevelLoader.NUMBER_OF_LEVELS_PER_PACK;
			int l = i % LevelLoader.NUMBER_OF_LEVELS_PER_PACK;
			GameObject level = Make("Region" + r + "Level" + l, null, 0, 0);
			Make("LevelController", level.transform, 0, 0).AddComponent<LevelController>();
			badges.levelControllers[i] = Engine.MakePrefab(level).transform;
		}

		app.AddComponent<LevelLoader>();
		app.AddComponent<RegionLoader>();
		app.AddComponent<SavegameController>();
		app.AddComponent<ScreenController>();
		app.AddComponent<Localizer>();
		app.AddComponent<Leaderboards>();
		app.AddComponent<BridgeConstructorGamersNetwork>().androidImplementation = BridgeConstructorGamersNetwork.AndroidGamersNetworkImplementation.GooglePlayGameServices;
		app.AddComponent<GamersNetworkInstantiation>();
		app.AddComponent<AnimationCurvesManager>();
		app.AddComponent<Screenshooter>();
		app.AddComponent<DefaultScreenshots>();

		app.AddComponent<AdProviderImplementation_Chartboost>();
		app.AddComponent<AdProviderImplementation_AdMob_FREE_Android>();
		app.AddComponent<AdProviderImplementation_Ogury>();
		app.AddComponent<AdProviderImplementation_Vungle>();
		BridgeConstructorAdProvider ads = app.AddComponent<BridgeConstructorAdProvider>();
		ads.adProvider_Fullscreens = BridgeConstructorAdProvider.Provider.Chartboost;
		ads.adProvider_Fullscreens2 = BridgeConstructorAdProvider.Provider.AdMob;
		ads.adProvider_Mediation1 = BridgeConstructorAdProvider.Provider.Ogury;
		ads.adProvider_Mediation2 = BridgeConstructorAdProvider.Provider.Vungle;

		app.AddComponent<OldFingerGestures.FingerGestures>();

		Make("ShaderReferences", null, 0, 0).AddComponent<ShaderReferences>();
	}
}
