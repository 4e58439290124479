using UnityEngine;
using static SceneKit;

// The start menu, the loading screens, credits, the confirmations and the demo splash screen.
public static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene("StartMenu", StartMenu);
		Engine.RegisterScene("MenuLoadingScreen", () => TitleScreen("MenuLoadingScreen", "Loading"));
		Engine.RegisterScene("LevelLoadingScreen", () => TitleScreen("LevelLoadingScreen", "Loading"));
		Engine.RegisterScene("Credits", Credits);
		Engine.RegisterScene("ExitConfirmation", () => Confirmation<ExitConfirmationButtonHandler>("ExitConfirmation", "Exit the game?"));
		Engine.RegisterScene("RestartConfirmation", () => Confirmation<RestartConfirmationButtonHandler>("RestartConfirmation", "Restart the game?"));
		Engine.RegisterScene("DemoSplashScreen", DemoSplashScreen);
	}

	public static void StartMenu()
	{
		MainCamera();
		GuiCamera();
		GameObject menu = Make("StartMenu", null, 0, 0, GUI);
		Transform t = menu.transform;
		StartMenuButtonHandler handler = menu.AddComponent<StartMenuButtonHandler>();
		handler.promoURL = "";
		handler.versionLabel = Label(t, "VersionLabel", 440, -360, "");
		Button(t, "PlayButton", 0, 100, 200);
		Button(t, "CreditsButton", 0, 20, 200);
		Button(t, "RestartGameButton", 0, -60, 200);
		Button(t, "ExitButton", 0, -140, 200);
		handler.musicButton = Button(t, "MusicButton", -440, -320);
		Button(t, "GamersNetworkButton", -360, -320).gameObject.AddComponent<GamersNetworkButton>();
		Button(t, "AchievementButton", -280, -320);
		Button(t, "LeaderboardButton", -200, -320);
		Button(t, "SignoutButton", -120, -320);
		Button(t, "MoreGamesButton", 440, 320);
		Sprite(t, "BgWerbung", 380, -200, "promo_background");
		Button(t, "BcWerbung", 380, -200, 160, 80);
		Label(t, "BcWerbungText", 380, -260, "Bridge Constructor");

		// the web address in its frame (a button StartMenuButtonHandler has no case for)
		SpriteButton frame = Button(t, "URLFrame", 0, -250, 300, 40);
		Label(frame.transform, "URLLabel", 0, 0, "").gameObject.AddComponent<URLLabel>();

		// hidden until shown
		tk2dSprite banner = Sprite(null, "AppearingBanner", 0, 250, "banner_free");
		banner.GetComponent<MeshRenderer>().enabled = false;
		banner.gameObject.AddComponent<AppearingBanner>();
	}

	static void Credits()
	{
		Transform root = TitleScreen("Credits", "Credits");
		root.gameObject.AddComponent<CreditsButtonHandler>();
		Button(root, "BackButton", -440, -320);
	}

	// a question with Yes and No
	static void Confirmation<T>(string name, string question) where T : ButtonHandler
	{
		Transform root = TitleScreen(name, question);
		root.gameObject.AddComponent<T>();
		Button(root, "YesButton", -150, 0, 160);
		Button(root, "NoButton", 150, 0, 160);
	}

	static void DemoSplashScreen()
	{
		Transform root = TitleScreen("DemoSplashScreen", "Bridge Constructor Playground FREE");
		DemoSplashScreenButtonHandler handler = root.gameObject.AddComponent<DemoSplashScreenButtonHandler>();
		handler.screen1 = Make("Screen1", root, 0, 0, GUI).transform;
		Label(handler.screen1, "Text", 0, 100, "Thank you for playing the free version!");
		Button(handler.screen1, "WeiterButton", 0, -200, 160);
		handler.screen2 = Make("Screen2", root, 0, 0, GUI).transform;
		Label(handler.screen2, "Text", 0, 40, "Get the full version with all levels.");
		Button(handler.screen2, "KaufenButton", -200, -200, 160);
		Button(handler.screen2, "SpäterButton", 200, -200, 160);
	}
}
