using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level's edit state. Plane (x, y) is at screen (512 + 76.8 x, 384 + 76.8 y).
public class BuildTests : GameTest
{
	const string A = "204.8 384", O = "512 384", B = "819.2 384", Up = "512 460.8";

	static BridgeController Bridge
	{
		get { return Get<BridgeController>(); }
	}

	static string Links()
	{
		return string.Join(" ", Bridge.GetLinkList(false).Select(l => l.type + "" + l.posFrom + l.posTo));
	}

	static string Material(int i)
	{
		return Bridge.GetLinkList(false)[i].GetComponent<Renderer>().material.name;
	}

	// the mouse at screen x y, held or not, for one frame
	void Mouse(float x, float y, bool down)
	{
		Engine.SetMousePosition(new Vector3(x, y, 0));
		Engine.SetMouseButton(0, down);
		Run("frames 1");
	}

	void Open(int level)
	{
		Run("level 0 " + level, "frames 30");
	}

	[Fact]
	public void LevelOpensWithItsNameTheEditGuiAndFoldoutsOpen()
	{
		Run("level 0 2", "press Ok", "frames 30");
		Assert.Contains("text=\"Region 1 - Level 3\"", Line("LevelNameLabel"));
		Assert.Equal(Ingame.State.Edit, Ingame.Instance.currentState);
		Assert.Contains("collider button(enabled=true", Line("WoodButton"));
		Assert.True(Ingame.Instance.isFoldoutOpen);
		Assert.Contains("foldout_open", Line("Arrow"));
		Assert.Equal("", Links());
	}

	[Fact]
	public void FirstTwoLevelsDropTheAutosavedLinksAndLevel1HasTwoSteelLinks()
	{
		foreach (int level in new[] { 0, 1 })
		{
			Run("level 0 " + level, "press Ok", "frames 30", "drag 204.8 384 204.8 460.8", "key Escape", "frames 5");
			Run("level 0 " + level, "press Ok", "frames 5");
			Assert.True(Logged("Loaded bridge"));
			Assert.Equal(level == 0 ? "" : "Steel(-4.0, 0.0)(0.0, 0.0) Steel(0.0, 0.0)(4.0, 0.0)", Links());
		}
	}

	[Fact]
	public void EscapeWritesTheAutosaveAndGoesToTheRegionWhichReopensWithIt()
	{
		Open(4);
		Run("drag " + A + " " + O, "key Escape", "frames 5");
		Assert.Equal("Region0", Scene);
		string path = Path.Combine(dataDir, "Region0", "Level4", "Autosave");
		Assert.True(File.Exists(path + ".bridge") && File.Exists(path + ".png"));
		Open(4);
		Assert.Equal("Wood(-4.0, 0.0)(0.0, 0.0)", Links());
	}

	[Fact]
	public void DragFromAnAnchorOrALinkEndBuildsElsewhereItPans()
	{
		Open(4);
		Run("press SteelButton", "drag " + A + " " + O, "drag 512 384 520 470", "press CableButton");
		// at most 4 units: the end stops at (0,0); a link already there is not built twice
		Run("drag " + B + " 358.4 384", "drag " + A + " " + O);
		Assert.Equal("Steel(-4.0, 0.0)(0.0, 0.0) Steel(0.0, 0.0)(0.0, 1.0) Cable(4.0, 0.0)(0.0, 0.0)", Links());
		Assert.Equal(new Vector2(0, 0), Bridge.inputCtrl.lastBuildPos);
		Run("drag 665.6 614.4 588.8 614.4");
		Assert.Equal(3, Bridge.GetTotalLinkCount());
		Assert.Equal(0.9f, Camera.main.transform.position.x, 3);
	}

	[Fact]
	public void LinksCostTheBudgetAndFreeBuildModeLiftsIt()
	{
		Open(4);
		Run("press ConcreteButton", "drag " + A + " " + O, "drag " + B + " " + O);
		Assert.True(Logged("Not enough money for a Concrete link costing 1200"));
		Assert.Equal(1200, Bridge.GetMoneySpent());
		PlayerProfile profile = Get<PlayerProfile>();
		profile.ingameCredits = 0;
		Run("press UnlockFreeBuildModeButton");
		Assert.True(Logged("No ingame credits left"));
		profile.ingameCredits = 1;
		Run("press UnlockFreeBuildModeButton", "press Ok", "press UnlockFreeBuildModeButton", "drag " + B + " " + O);
		Assert.True(Logged("already unlocked"));
		Assert.Equal(0, profile.ingameCredits);
		Assert.Equal(2400, Bridge.GetMoneySpent());
	}

	[Fact]
	public void UndoShowsWhileAStepCanBeUndoneAndTheFourthRemindsOncePerProfile()
	{
		Open(4);
		Assert.Null(Line("UndoButton"));
		Run("drag " + A + " " + O, "drag " + O + " " + B, "drag " + O + " " + Up, "drag " + Up + " " + B, "doubletap 665.6 384");
		Run("press UndoButton");
		Assert.Equal(4, Bridge.GetTotalLinkCount());
		Run("press UndoButton", "press UndoButton");
		Assert.DoesNotContain("twice", Line("Text"));
		Run("press UndoButton", "frames 2");
		Assert.Contains("Tip: tap a link twice to remove it.", Line("Text"));
		Run("press Ok", "press UndoButton", "frames 2");
		Assert.Equal("", Links());
		Assert.Null(Line("UndoButton"));
		Open(4);
		Run("drag " + A + " " + O);
		for (int i = 0; i < 4; i++)
		{
			Run("drag " + A + " " + O, "press UndoButton");
		}
		Assert.DoesNotContain("twice", Line("Text"));
	}

	[Fact]
	public void DoubleTapRemovesTheLinkUnderIt()
	{
		Open(4);
		Run("drag " + A + " " + O, "drag " + O + " " + B, "doubletap 512 614.4");
		Assert.Equal(2, Bridge.GetTotalLinkCount());
		Run("doubletap 358.4 390");
		Assert.Equal("Wood(0.0, 0.0)(4.0, 0.0)", Links());
	}

	[Fact]
	public void ClearDialogLocksTheInputYesClearsNoKeeps()
	{
		Open(4);
		Run("drag " + A + " " + O, "press ClearButton");
		Assert.NotNull(Line("ClearBridgeMenu(Clone)"));
		Run("press CableButton", "press No");
		Assert.True(Logged("input is locked"));
		Assert.Equal(BridgeLinkType.Wood, Bridge.currentBuildType);
		Assert.Null(Line("ClearBridgeMenu(Clone)"));
		Assert.Equal(1, Bridge.GetTotalLinkCount());
		Run("press ClearButton", "press Yes", "press CableButton", "frames 1");
		Assert.Equal(BridgeLinkType.Cable, Bridge.currentBuildType);
		Assert.Equal("", Links());
		Assert.Null(Line("UndoButton"));
	}

	[Fact]
	public void ZoomButtonsAndWheelZoomTheMainCameraWithinLimits()
	{
		Open(4);
		Run("press ZoomInButton");
		Assert.Equal(4f, Camera.main.orthographicSize, 3);
		Run("press ZoomOutButton", "scroll 1");
		Assert.Equal(4.3f, Camera.main.orthographicSize, 3);
		Run("scroll 0.05");
		Assert.Equal(4.3f, Camera.main.orthographicSize, 3);
		for (int i = 0; i < 7; i++)
		{
			Run("press ZoomOutButton");
		}
		Assert.Equal(10f, Camera.main.orthographicSize, 3);
	}

	[Fact]
	public void FoldoutButtonShowsItsActiveSpriteWhilePressedAndTheCrosshairFollowsABuild()
	{
		Open(4);
		Mouse(42, 634, true);
		Assert.Contains("foldout_active", Line("LeftFoldoutButton"));
		Mouse(42, 634, false);
		Assert.Contains("foldout_button", Line("LeftFoldoutButton"));
		Assert.Contains("foldout_open", Line("Arrow"));
		Mouse(512, 600, true);
		Mouse(512, 630, true);
		Mouse(512, 660, true);
		Assert.DoesNotContain("renderer", Line("Crosshair(Clone)"));
		Mouse(512, 660, false);
		Mouse(204.8f, 384, true);
		Mouse(230, 384, true);
		Mouse(300, 400, true);
		Assert.Contains("renderer", Line("Crosshair(Clone)"));
		Assert.Equal(new Vector3(-212, 16, 0), Ingame.Instance.GetComponentInChildren<Crosshair>().transform.position);
		Mouse(300, 400, false);
		Assert.DoesNotContain("renderer", Line("Crosshair(Clone)"));
	}

	[Fact]
	public void LinksAtABuildsStartAreHighlightedUntilItEndsOrIsCancelled()
	{
		Open(4);
		Run("drag " + A + " " + O, "drag " + O + " " + B, "frames 1");
		Mouse(512, 384, true);
		Mouse(512, 420, true);
		Mouse(512, 460.8f, true);
		Assert.Equal("Highlighted Highlighted", Material(0) + " " + Material(1));
		Mouse(512, 460.8f, false);
		Assert.Equal("Wood Wood", Material(0) + " " + Material(1));
		Mouse(204.8f, 384, true);
		Mouse(204.8f, 420, true);
		Mouse(204.8f, 460.8f, true);
		Assert.Equal("Highlighted Wood Wood", Material(0) + " " + Material(1) + " " + Material(2));
		Bridge.CancelBuild();
		Assert.Equal("Wood", Material(0));
		Mouse(204.8f, 460.8f, false);
		Assert.Equal(3, Bridge.GetTotalLinkCount());
	}
}
