using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using B = BadgeManager.Badge;

// The level screen's other states: simulation, score and badges, next level, free build mode, saving and loading.
public class SimulationTests : GameTest
{
	// two wood links from anchor to anchor: 800 of the level's 2000
	void Build(string level = "level 0 4")
	{
		Run(level, "frames 30", "drag 204.8 384 512 384", "drag 512 384 819.2 384");
	}

	void Pass(string vehicle = "Car")
	{
		Run("press SimulateButton", "press " + vehicle + "Button", "move " + vehicle + " 7 0.5", "frames 2");
	}

	static Ingame.State State
	{
		get { return Get<Ingame>().currentState; }
	}

	// x + y of each link's centre
	static float[] LinkSpots()
	{
		return Get<BridgeController>().GetLinkList(false).Select(l => l.transform.position.x + l.transform.position.y).ToArray();
	}

	[Fact]
	public void SimulateGivesLinksBodiesAndJointsAndEditRestoresTheBridge()
	{
		Build();
		Run("press SimulateButton");
		BridgeController bridge = Get<BridgeController>();
		var links = bridge.GetLinkList(false);
		Assert.All(links, l => Assert.Equal(bridge.RigidbodyDragStrength, l.GetComponent<Rigidbody>().drag));
		Assert.Equal(3, links.Sum(l => l.GetComponents<HingeJoint>().Length));
		Assert.Equal(links[0].GetComponent<Rigidbody>(), links[1].GetComponents<HingeJoint>().Single(j => j.connectedBody != null).connectedBody);
		Assert.Null(bridge.currentBuildType);
		Assert.DoesNotContain("collider", Line("WoodButton"));
		Assert.Contains("collider", Line("CarButton"));
		Run("move BridgeLink 0 -3", "press EditButton");
		Assert.Equal(new float[] { -2, 2 }, LinkSpots());
		Assert.All(bridge.GetLinkList(false), l => Assert.Null(l.GetComponent<Rigidbody>()));
		Assert.Equal(BridgeLinkType.Wood, bridge.currentBuildType);
		Assert.DoesNotContain("collider", Line("CarButton"));
		Run("press SimulateButton", "key Escape");
		Assert.Equal(Ingame.State.Edit, State);
	}

	[Fact]
	public void VehiclesStartAtTheLevelStartPauseHoldsThemAndStressToggles()
	{
		Build();
		Run("press SimulateButton", "press CarButton", "press TruckButton");
		GameObject car = GameObject.Find("Car");
		Assert.Equal(new Vector3(-6, 0.5f, 0), car.transform.position);
		Assert.NotNull(GameObject.Find("Truck").GetComponent<Rigidbody>());
		Run("press PauseButton", "move Car 7 0.5", "move Truck 7 0.5", "frames 2");
		Assert.True(car.GetComponent<Rigidbody>().isKinematic);
		Assert.Contains("toggled=true", Line("PauseButton"));
		Assert.Equal(Ingame.State.Simulate, State);
		Run("press StressButton");
		Assert.True(Get<BridgeController>().GetShowStress());
		Assert.Contains("toggled=true", Line("StressButton"));
		Assert.Contains("text=\"0%\" renderer", Line("StressVisualization"));
		Assert.Equal(Color.green, GameObject.Find("StressVisualization").GetComponent<tk2dTextMesh>().color);
		Run("press PauseButton", "frames 2");
		Assert.Equal(Ingame.State.Score, State);
	}

	[Fact]
	public void PassingShowsTheScoreAndTheBadgesAndSavesThem()
	{
		Build();
		Pass();
		Assert.Contains("ScoreLabel text=\"1200\"", Dump());
		Assert.Null(Line("NewHighScoreLabel"));
		PlayerProfile profile = Get<PlayerProfile>();
		Assert.True(profile.IsAccomplished(0, 4, false));
		Assert.False(profile.IsTruckAccomplished(0, 4, true));
		Assert.Equal(1200, profile.GetLevelProfile(0, 4).maxScore);
		Assert.Equal(new[] { true, false, true, true, true }, Enumerable.Range(0, 5).Select(b => profile.IsBadgeAccomplished(0, 4, (B)b)));
		Run("wait 3");
		string dump = Dump();
		Assert.Equal(new[] { true, false, true, true, true }, new[] { "Car", "Truck", "Money", "Safety", "Material" }.Select(b => dump.Contains(" " + b + "Badge ")));
		Assert.Equal(4, AudioController.playedSounds.Count(s => s == "TruckBonus"));
	}

	[Fact]
	public void AnotherRoundShowsTheBadgesHeldAndANewHighScore()
	{
		Build();
		Pass();
		Get<BridgeController>().GetLinkList(false)[0].transform.rotation = new Quaternion { z = 0.38f, w = 0.92f };
		Run("wait 3", "move BridgeLink 0 -3", "press EditButton");
		Assert.Equal(new float[] { -2, 2 }, LinkSpots());
		Assert.All(Get<BridgeController>().GetLinkList(false), l => Assert.Equal(Quaternion.identity, l.transform.rotation));
		Run("press UndoButton");
		Pass("Truck");
		Assert.Contains("ScoreLabel text=\"1600\"", Dump());
		Assert.NotNull(Line("NewHighScoreLabel"));
		Assert.NotNull(Line("BadgeSymbolCarDone"));
		Assert.Null(Line("BadgeSymbolTruckDone"));
		Run("wait 1.5");
		Assert.NotNull(Line("TruckBadge"));
		Assert.Equal(5, AudioController.playedSounds.Count(s => s == "TruckBonus"));
		Assert.True(Get<PlayerProfile>().IsTruckAccomplished(0, 4, false));
	}

	[Fact]
	public void BadgeRulesForSafetyAndMaterial()
	{
		Build();
		LevelController level = Get<LevelController>();
		level.canUseWoodForMaterialBadge = false;
		level.maxMoneyForSavetyBadge = 700;
		Pass();
		Assert.False(level.safetyBadgeAccomplishedThisRound || level.materialBadgeAccomplishedThisRound);
		level.canUseWoodForMaterialBadge = true;
		level.maxMoneyForSavetyBadge = 800;
		level.maxForceForSavetyBadge = -1;
		level.materialBadgeOptions = LevelController.MaterialBadgeOptions.USE_ELEMENTS;
		level.maxElementsForMaterialBadge = 1;
		Run("press EditButton");
		Pass();
		Assert.False(level.safetyBadgeAccomplishedThisRound || level.materialBadgeAccomplishedThisRound);
		level.maxForceForSavetyBadge = 0;
		level.maxElementsForMaterialBadge = 2;
		level.maxMoneyForMaterialBadge = 0;
		Run("press EditButton");
		Pass();
		Assert.True(level.safetyBadgeAccomplishedThisRound && level.materialBadgeAccomplishedThisRound);
	}

	[Fact]
	public void StressIsRedAtTheSafetyLimitAndItsButtonOnlyWhereAvailable()
	{
		Build();
		Get<LevelController>().maxForceForSavetyBadge = 0;
		Run("press SimulateButton");
		GameObject copy = Object.Instantiate(GameObject.Find("StressVisualization"));
		Run("frames 1");
		Assert.Equal(Color.red, copy.GetComponent<tk2dTextMesh>().color);
		BridgeConstructorApplication.Instance.isStressButtonAvailable = false;
		Run("level 0 4", "press SimulateButton");
		Assert.Null(Line("StressButton"));
	}

	[Fact]
	public void BadgesTutorialFollowsTheFirstLevelsScoreAndItsOkBringsTheHand()
	{
		Run("level 0 0", "press Ok", "drag 204.8 384 512 384", "wait 2", "press Ok");
		Pass();
		Run("wait 5");
		Assert.NotNull(Line("TutorialMsgBox_Badges"));
		Run("press Ok");
		Assert.Null(Line("TutorialMsgBox_Badges"));
		Assert.NotNull(Line("TutorialHand_PushBadge"));
	}

	[Fact]
	public void NextLevelSavesAndGoesToTheRegionOrAfterItsLastLevelToTheOverview()
	{
		Build();
		Pass();
		string profile = Path.Combine(dataDir, "Profile.dat");
		File.Delete(profile);
		Run("press NextLevelButton", "wait 1");
		Assert.Equal("Region0", Scene);
		Assert.True(File.Exists(profile));
		Assert.True(File.Exists(Get<SavegameController>().GetAutosavePath(dataDir, 0, 4) + ".png"));
		Assert.True(Get<SavegameController>().HasAutosave(0, 4));
		Build("level 0 7");
		Pass();
		Run("press NextLevelButton", "wait 1");
		Assert.Equal("Overview", Scene);
	}

	[Fact]
	public void NextLevelAfterTheGameIsCompletedGoesToTheOverview()
	{
		for (int i = 0; i < 32; i++)
		{
			if (i != 4)
			{
				Get<PlayerProfile>().NotifyLevelAccomplished(i / 8, i % 8, 2, 1, false);
			}
		}
		Get<PlayerProfile>().IsLastLevelFinishedAndReset();
		Build();
		Pass("Truck");
		Run("press NextLevelButton", "wait 1");
		Assert.Equal("Overview", Scene);
	}

	[Fact]
	public void FreeBuildModeSpendsACreditAndLiftsTheBudget()
	{
		Run("level 0 4", "frames 30", "press UnlockFreeBuildModeButton");
		Assert.Equal(1, Get<PlayerProfile>().ingameCredits);
		Assert.Contains("Free build mode unlocked", Line("Text"));
		Run("press Ok", "press ConcreteButton", "drag 204.8 384 512 384", "drag 512 384 819.2 384");
		Assert.Equal(2400, Get<BridgeController>().GetMoneySpent());
		Pass();
		PlayerProfile profile = Get<PlayerProfile>();
		Assert.True(profile.IsAccomplished(0, 4, true));
		Assert.False(profile.IsAccomplished(0, 4, false));
		Assert.False(profile.IsBadgeAccomplished(0, 4, B.CARPROOF));
		profile.ingameCredits = 0;
		Run("level 0 5", "frames 30", "press UnlockFreeBuildModeButton", "press ConcreteButton", "drag 204.8 384 512 384", "drag 512 384 819.2 384");
		Assert.False(Get<LevelController>().freeBuildMode);
		Assert.Equal(1200, Get<BridgeController>().GetMoneySpent());
	}

	[Fact]
	public void SaveWritesTheBridgeAndItsScreenshotToTheChosenSlot()
	{
		Build();
		Run("press SaveButton");
		Assert.Equal(Ingame.State.Save, State);
		Assert.Contains("Label text=\"Slot 2 (empty)\" renderer", Dump());
		Run("press Slot1");
		string path = Get<SavegameController>().GetSavegamePath(dataDir, 0, 4, 1);
		Assert.Equal(new[] { "Wood -4 0 0 0", "Wood 0 0 4 0" }, File.ReadAllLines(path + ".bridge"));
		Assert.True(File.Exists(path + ".png"));
		Assert.Equal(Ingame.State.Edit, State);
	}

	[Fact]
	public void LoadLoadsTheChosenSlotAndRemembersItAndAnEmptySlotLoadsNothing()
	{
		Build();
		Run("press SaveButton", "press Slot1", "press SaveButton", "press Slot2", "press UndoButton", "press LoadButton");
		Assert.Contains("Slot 3 (last)", Dump());
		Run("press Slot0");
		Assert.Equal(Ingame.State.Load, State);
		Assert.Single(LinkSpots());
		Assert.False(Logged("[Error]"));
		// a loaded bridge is built whatever the budget and has nothing to undo
		Get<LevelController>().MoneyTotalAvailable = 400;
		Run("press Slot1");
		Assert.Equal(new float[] { -2, 2 }, LinkSpots());
		Assert.False(Get<BridgeController>().CanUndoLastConstructionStep());
		Assert.Equal(Ingame.State.Edit, State);
		Run("press LoadButton");
		Assert.Contains("Slot 2 (last)", Dump());
		Run("key Escape");
		Assert.Equal(Ingame.State.Edit, State);
		Run("press SaveButton", "key Escape");
		Assert.Equal(Ingame.State.Edit, State);
	}

	[Fact]
	public void PauseWritesTheAutosaveThatTheLevelLoadsWhenEnteredAgain()
	{
		Build();
		Run("pause", "resume");
		Assert.True(Get<SavegameController>().HasAutosave(0, 4));
		Assert.True(File.Exists(Get<SavegameController>().GetAutosavePath(dataDir, 0, 4) + ".png"));
		Run("level 0 4", "frames 1");
		Assert.Equal(new float[] { -2, 2 }, LinkSpots());
	}
}
