using System;
using OldFingerGestures;
using UnityEngine;
using static SceneKit;

// Every level "Region{R}Level{L}": one layout, the anchor points at plane (-4,0) and (4,0).
// GUI buttons keep to the screen's edges, away from the build area.
public static class LevelScenes
{
	public static void Register()
	{
		for (int r = 0; r < RegionLoader.NUMBER_OF_REGIONS; r++)
		{
			for (int l = 0; l < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; l++)
			{
				Engine.RegisterScene("Region" + r + "Level" + l, Build);
			}
		}
	}

	static void Build()
	{
		MainCamera();
		Cam("SkyCamera", "SkyCamera", 5, 0);
		Camera gui = GuiCamera();

		GameObject bridge = Make("BridgeController", null, 0, 0);
		BridgeController controller = bridge.AddComponent<BridgeController>();
		bridge.AddComponent<GameInputController>();
		string[] types = Enum.GetNames(typeof(BridgeLinkType));
		controller.linkPrefabs = new BridgeLink[types.Length];
		Material highlighted = new Material("Highlighted");
		for (int i = 0; i < types.Length; i++)
		{
			GameObject go = Make("BridgeLink", null, 0, 0);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(types[i]);
			Box(go, 1, 1);
			BridgeLink link = go.AddComponent<BridgeLink>();
			link.type = (BridgeLinkType)i;
			link.Material_Highlighted = highlighted;
			controller.linkPrefabs[i] = Engine.MakePrefab(go).GetComponent<BridgeLink>();
		}
		controller.carPrefab = Vehicle("Car", 1);
		controller.truckPrefab = Vehicle("Truck", 3);

		// the level's rules are LevelController's defaults
		LevelController level = Make("LevelController", null, 0, 0).AddComponent<LevelController>();
		for (int i = 0; i < level.anchorPoints.Length; i++)
		{
			Make("Anchor" + i, null, level.anchorPoints[i].x, level.anchorPoints[i].y).AddComponent<MeshRenderer>();
		}

		GameObject root = Make("Ingame", null, 0, 0, GUI);
		Transform t = root.transform;
		Ingame ingame = root.AddComponent<Ingame>();
		root.AddComponent<DragGestureRecognizer>();
		root.AddComponent<FingerMotionDetector>();
		ingame.GUICamera = gui;
		ingame.mouseOverGUICamera = gui;

		Transform build = Make("Build", t, 0, 0, GUI).transform;
		build.gameObject.AddComponent<EditMapButtonHandler>().clearBridgeMenuPrefab = ClearDialog();
		Transform edit = Make("Edit", build, 0, 0, GUI).transform;
		Transform simulate = Make("Simulate", build, 0, 0, GUI).transform;
		Transform fixedGUI = Make("Fixed", build, 0, 0, GUI).transform;
		Transform glow = Prefab(Sprite(null, "Glow", 0, 0, "button_glow").gameObject).transform;
		Transform highlight = Prefab(Sprite(null, "Highlight", 0, 0, "tutorial_highlight").gameObject).transform;

		// the foldouts at the sides: materials left, save/load/clear right
		ingame.leftFoldout = Foldout(edit, "LeftFoldout", -470);
		ingame.leftFoldoutButton = FoldoutButton(ingame.leftFoldout, "LeftFoldoutButton");
		ingame.leftFoldoutHandle = Handle(ingame.leftFoldout, "LeftFoldoutHandle", 45, 150);
		ingame.leftFoldoutHandle2 = Handle(ingame.leftFoldout, "LeftFoldoutHandle2", 45, -150);
		Button(ingame.leftFoldout, "WoodButton", 0, 150);
		ingame.steelButton = Highlighted(Button(ingame.leftFoldout, "SteelButton", 0, 50), glow, highlight).transform;
		ingame.concreteButton = Highlighted(Button(ingame.leftFoldout, "ConcreteButton", 0, -50), glow, highlight).transform;
		ingame.cableButton = Highlighted(Button(ingame.leftFoldout, "CableButton", 0, -150), glow, highlight).transform;
		ingame.rightFoldout = Foldout(edit, "RightFoldout", 470);
		ingame.rightFoldoutButton = FoldoutButton(ingame.rightFoldout, "RightFoldoutButton");
		ingame.rightFoldoutHandle = Handle(ingame.rightFoldout, "RightFoldoutHandle", -45, 150);
		ingame.rightFoldoutHandle2 = Handle(ingame.rightFoldout, "RightFoldoutHandle2", -45, -150);
		ingame.saveButton = Highlighted(Button(ingame.rightFoldout, "SaveButton", 0, 150), glow, highlight);
		Button(ingame.rightFoldout, "LoadButton", 0, 50);
		Button(ingame.rightFoldout, "ClearButton", 0, -50);

		ingame.undoButton = Highlighted(Button(edit, "UndoButton", -420, -340), glow, highlight);
		ingame.unlockFreeBuildModeButton = Button(edit, "UnlockFreeBuildModeButton", 300, -340);
		ingame.simulateButton = Highlighted(Button(fixedGUI, "SimulateButton", 420, -340), glow, highlight);
		ingame.zoomButtons = new SpriteButton[] { Button(fixedGUI, "ZoomInButton", -200, -340), Button(fixedGUI, "ZoomOutButton", -120, -340) };
		Label(fixedGUI, "LevelNameLabel", 0, 290, "");

		ingame.carDriveButton = Highlighted(Button(simulate, "CarButton", -240, 340), glow, highlight).transform;
		ingame.truckDriveButton = Highlighted(Button(simulate, "TruckButton", -160, 340), glow, highlight).transform;
		ingame.pauseButtonGameObject = Button(simulate, "PauseButton", -80, 340).gameObject;
		if (BridgeConstructorApplication.Instance.isStressButtonAvailable)
		{
			ingame.stressButtonGameObject = Button(simulate, "StressButton", 0, 340).gameObject;
		}
		Button(simulate, "EditButton", 80, 340);
		StressVisualization stress = Label(simulate, "StressVisualization", 200, 340, "").gameObject.AddComponent<StressVisualization>();
		stress.save = Color.green;
		stress.notSave = Color.red;

		Transform tutorial = Make("Tutorial", t, 0, 150, GUI).transform;
		tutorial.gameObject.AddComponent<TutorialButtonHandler>();
		Label(tutorial, "Text", 0, 40, "");
		Button(tutorial, "Ok", 0, -40, 120, 50);

		Transform score = Make("Score", t, 0, 0, GUI).transform;
		score.gameObject.AddComponent<ScoreButtonHandler>();
		Label(score, "ScoreLabel", 0, 200, "");
		Label(score, "NewHighScoreLabel", 0, 160, "New high score!");
		Button(score, "NextLevelButton", 150, -200, 160);
		Button(score, "EditButton", -150, -200, 160);
		ScoreBadges(Make("Badges", Make("CenterCenter", score, 0, 0, GUI).transform, 0, 0, GUI));

		ingame.saveBridgePrefab = SlotDialog("SaveBridge", typeof(SaveBridgeButtonHandler));
		ingame.loadBridgePrefab = SlotDialog("LoadBridge", typeof(LoadBridgeButtonHandler));
		ingame.crosshairEnabled = true;
		ingame.crosshairPrefab = Prefab(Sprite(null, "Crosshair", 0, 0, "crosshair").gameObject);
		ingame.crosshairPrefab.AddComponent<Crosshair>();

		// the tutorials' hands, arrow and message boxes
		ingame.tutorialHand = Prefab(Sprite(null, "TutorialHand", 0, -30, "tutorial_hand").gameObject).transform;
		ingame.tutorialHand.gameObject.AddComponent<AnimateableDestroy>();
		ingame.tutorialArrow = Prefab(Sprite(null, "TutorialArrow", -307.7f, -30, "tutorial_arrow").gameObject).transform;
		ingame.tutorialArrow.gameObject.AddComponent<TutorialArrow>();
		ingame.tutorialHand_PushBadge = Prefab(Sprite(null, "TutorialHand_PushBadge", 0, -20, "tutorial_hand").gameObject).transform;
		ingame.tutorialHand_PushBadge.gameObject.AddComponent<AnimateableDestroy>();
		ingame.tutorialMsgBox_Build = MessageBox("Drag from the left anchor point to the middle to build a link.");
		ingame.tutorialMsgBox_UndoWrong = MessageBox("Not quite: press Undo to take the link back.");
		ingame.tutorialMsgBox_Play = MessageBox("Well done! Press the play button to test your bridge.");
		ingame.tutorialMsgBox_CarDrive = MessageBox("Send a car over your bridge.");
		ingame.tutorialMsgBox_TruckDrive = MessageBox("Now send a truck over it.");
		ingame.tutorialMsgBox_Triangles = MessageBox("Triangles make a bridge stiff.");
		ingame.tutorialMsgBox_Concrete = MessageBox("Concrete is strong and heavy.");
		ingame.tutorialMsgBox_Cable = MessageBox("Cables hold a bridge from above.");
		ingame.tutorialMsgBox_Steel = MessageBox("Steel is strong and light.");
		ingame.tutorialMsgBox_SaveLoad = MessageBox("Save your bridge to try other ideas.");
		ingame.tutorialMsgBox_Badges = MessageBox("Earn badges for building well.");
		ingame.tutorialMsgBox_Badges.gameObject.AddComponent<BadgesTutorialButtonHandler>();
		Button(ingame.tutorialMsgBox_Badges, "Ok", 0, -60, 120, 50);

		ingame.tutorialRemindDoubleTap = Message("RemindDoubleTap");
		ingame.messageFreeBuildModeUnlocked = Message("FreeBuildModeUnlocked");
		ingame.messageFreeBuildModeUnlockedGame = Message("FreeBuildModeUnlockedGame");
		ingame.messageTooManyLinksBuilt = Message("TooManyLinksBuilt");
		ingame.messageNoInternetConnection = Message("NoInternetConnection");
		ingame.messageUndoRight = Message("UndoRight");
		ingame.messageIntroduction = Message("Introduction", true);
		ingame.messageBiggerBridges = Message("BiggerBridges");
		ingame.messageTryYourself = Message("TryYourself");
		ingame.messageSupportFromBelow = Message("SupportFromBelow");
		ingame.messageSpanCables = Message("SpanCables");
		ingame.messageArcUnderBridge = Message("ArcUnderBridge");
		ingame.messageCableFromSide = Message("CableFromSide");
		ingame.messageArcs = Message("Arcs");
		ingame.messageCableUnder = Message("CableUnder");
		ingame.tutorialPackages = new Ingame.TutorialPackage[]
		{
			new Ingame.TutorialPackage { region = 1, level = 2, tutorialElements = new[] { Message("Region1Level2_0"), Message("Region1Level2_1") } }
		};
	}

	static GameObject Prefab(GameObject go)
	{
		return Engine.MakePrefab(go);
	}

	static GameObject Vehicle(string name, float mass)
	{
		GameObject go = Make(name, null, 0, 0);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Rigidbody>().mass = mass;
		return Prefab(go);
	}

	static Transform Foldout(Transform parent, string name, float x)
	{
		GameObject go = Make(name, parent, x, 0, GUI);
		go.AddComponent<Animation>().AddClip(name, 0.3f);
		return go.transform;
	}

	static Transform FoldoutButton(Transform foldout, string name)
	{
		GameObject go = Sprite(foldout, name, 0, 250, "foldout_button", "foldout_active").gameObject;
		Box(go, 60, 40);
		go.AddComponent<ButtonActiveVisualization>().buttonActiveID = "foldout_active";
		// the arrow is its own sprite: the button's sprite goes back to its own after a press
		FoldoutArrowToggleVisualization arrow = Sprite(go.transform, "Arrow", 0, 0, "foldout_open", "foldout_close").gameObject.AddComponent<FoldoutArrowToggleVisualization>();
		arrow.foldoutOpenID = "foldout_open";
		arrow.foldoutCloseID = "foldout_close";
		return go.transform;
	}

	static Transform Handle(Transform foldout, string name, float x, float y)
	{
		GameObject go = Make(name, foldout, x, y, GUI);
		Box(go, 20, 80);
		return go.transform;
	}

	static SpriteButton Highlighted(SpriteButton button, Transform glow, Transform highlight)
	{
		HighlightableButton h = button.gameObject.AddComponent<HighlightableButton>();
		h.additionalGlow = glow;
		h.additionalHightlight = highlight;
		return button;
	}

	static void ScoreBadges(GameObject badges)
	{
		ScoreScreenBadgeVisualization vis = badges.AddComponent<ScoreScreenBadgeVisualization>();
		string[] kinds = { "Car", "Truck", "Money", "Safety", "Material" };
		Transform[] prefabs = new Transform[kinds.Length];
		for (int i = 0; i < kinds.Length; i++)
		{
			string id = "badge_" + kinds[i].ToLowerInvariant();
			Sprite(badges.transform, "BadgeSymbol" + kinds[i], -200 + 100 * i, 60, id + "_inactive");
			Sprite(badges.transform, "BadgeSymbol" + kinds[i] + "Done", -200 + 100 * i, 60, id);
			prefabs[i] = Prefab(Sprite(null, kinds[i] + "Badge", 0, 0, id).gameObject).transform;
		}
		vis.carBadge = prefabs[0];
		vis.truckBadge = prefabs[1];
		vis.moneyBadge = prefabs[2];
		vis.safetyBadge = prefabs[3];
		vis.materialBadge = prefabs[4];
	}

	// the save or load dialog: a slot button with a "Label" per savegame and "BackButton"
	static GameObject SlotDialog(string name, Type handler)
	{
		GameObject go = Make(name, null, 0, 0, GUI);
		go.AddComponent(handler);
		for (int i = 0; i < SavegameController.NUMBER_OF_SAVEGAMES; i++)
		{
			Label(Button(go.transform, "Slot" + i, 0, 150 - 100 * i, 300).transform, "Label", 0, 0, "");
		}
		Button(go.transform, "BackButton", 0, -260, 160);
		return Prefab(go);
	}

	static GameObject ClearDialog()
	{
		GameObject go = Make("ClearBridgeMenu", null, 0, 0, GUI);
		go.AddComponent<ClearBridgeMenuButtonHandler>();
		Label(go.transform, "Text", 0, 60, "Clear the whole bridge?");
		Button(go.transform, "Yes", -80, -20, 120, 50);
		Button(go.transform, "No", 80, -20, 120, 50);
		return Prefab(go);
	}

	static Transform MessageBox(string text)
	{
		GameObject go = Sprite(null, "TutorialMsgBox", 0, 220, "message_box").gameObject;
		go.AddComponent<AnimateableDestroy>();
		Label(go.transform, "Text", 0, 0, text);
		return Prefab(go).transform;
	}

	// a tutorial message: its text is the Localizer key "LC_Tutorial_<name>"
	static TutorialButtonHandler.TutorialElement Message(string name, bool enableUndoButton = false)
	{
		return new TutorialButtonHandler.TutorialElement { text = "LC_Tutorial_" + name, enableUndoButton = enableUndoButton };
	}
}
