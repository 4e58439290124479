using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	static Ingame Ingame => Get<Ingame>();

	static string Text => Ingame.transform.Find("Tutorial/Text").GetComponent<tk2dTextMesh>().text;

	static bool On(string name) => GameObject.Find(name) != null;

	static bool Lit(string button) => GameObject.Find(button).GetComponent<HighlightableButton>().isHighlighted();

	[Fact]
	public void MessageTutorialsShowTheirTextAndOkReturnsToEdit()
	{
		var levels = new (string, string)[] { ("0 1", "BiggerBridges"), ("0 2", "TryYourself"), ("0 3", "SupportFromBelow"),
			("0 6", "SpanCables"), ("1 1", "CableFromSide"), ("1 3", "Arcs"), ("2 6", "ArcUnderBridge"), ("2 7", "CableUnder"), ("0 0", "Introduction") };
		foreach ((string level, string key) in levels)
		{
			Run("level " + level, "frames 2");
			Assert.Equal(Ingame.State.Tutorial, Ingame.currentState);
			Assert.Equal(Localizer.Text("LC_Tutorial_" + key), Text);
			Assert.DoesNotContain("LC_", Text);
			Assert.Contains("collider", Line("Ok"));
			// only the introduction's element keeps the undo button on screen
			Assert.Equal(level == "0 0", On("UndoButton"));
			Run("press Ok");
			Assert.Equal(Ingame.State.Edit, Ingame.currentState);
			Assert.DoesNotContain("collider", Line("Ok"));
		}
		Run("frames 1");
		Assert.False(On("UndoButton"));
	}

	[Fact]
	public void TutorialPackageShowsItsElementsInTurnUnlessTheLevelHasAnAutosave()
	{
		Run("level 1 2", "frames 2");
		Assert.Equal("Triangles make a bridge stiff.", Text);
		Run("press Ok");
		Assert.Equal(Ingame.State.Tutorial, Ingame.currentState);
		Assert.Equal("Check the stress while the cars drive.", Text);
		Run("press Ok");
		Assert.Equal(Ingame.State.Edit, Ingame.currentState);
		Run("drag 204.8 384 512 384", "pause", "resume", "level 1 2", "frames 2");
		Assert.Equal(Ingame.State.Edit, Ingame.currentState);
		Assert.Equal("", Text);
	}

	[Fact]
	public void Region0Level0RunsItsChainToTheEnd()
	{
		Run("level 0 0", "press Ok", "wait 0.6");
		Assert.True(On("TutorialHand") && On("TutorialMsgBox_Build"));
		// the arrow reaches from the left anchor point (-307.2 px) to the hand
		Run("move TutorialHand -100 -30", "frames 1");
		Transform arrow = GameObject.Find("TutorialArrow").transform;
		Assert.Equal(-203.6f, arrow.position.x, 2);
		Assert.Equal(-207.2f, arrow.localScale.x, 2);
		Run("drag 204.8 384 512 384", "frames 1");
		Assert.False(On("TutorialHand") || On("TutorialArrow") || On("TutorialMsgBox_Build"));
		Run("wait 0.9");
		Assert.False(On("Additional_Hightlight"));
		Run("wait 0.2");
		Assert.True(On("Additional_Hightlight"));
		Assert.Equal(Localizer.Text("LC_Tutorial_UndoRight"), Text);
		Run("press Ok", "frames 1");
		Assert.False(On("Additional_Hightlight"));
		Assert.True(On("TutorialMsgBox_Play") && Lit("SimulateButton"));
		Run("press SimulateButton");
		Assert.False(On("TutorialMsgBox_Play") || Lit("SimulateButton"));
		Run("wait 0.6");
		Assert.True(On("TutorialMsgBox_CarDrive") && Lit("CarButton"));
		Run("press CarButton");
		Assert.False(On("TutorialMsgBox_CarDrive") || Lit("CarButton"));
		Assert.True(On("Car"));
	}

	[Fact]
	public void UndoTutorialTakesTheWrongLinkOrAnEarlyUndo()
	{
		Run("level 0 0", "press Ok", "drag 204.8 384 358.4 384", "wait 0.6");
		Assert.True(On("TutorialMsgBox_Undo") && Lit("UndoButton"));
		Assert.False(On("Additional_Hightlight"));
		Run("press UndoButton");
		Assert.False(On("TutorialMsgBox_Undo") || Lit("UndoButton"));
		Assert.False(On("TutorialMsgBox_Play"));
		Run("drag 204.8 384 512 384", "frames 1");
		Assert.True(On("TutorialMsgBox_Play"));

		// undone before the undo-right message shows: it never does
		Run("level 0 0", "press Ok", "drag 204.8 384 512 384", "frames 1", "press UndoButton", "wait 1.2");
		Assert.False(On("Additional_Hightlight"));
		Assert.Equal(Ingame.State.Edit, Ingame.currentState);
		Assert.Equal(Localizer.Text("LC_Tutorial_Introduction"), Text);
	}

	[Fact]
	public void ButtonTutorialsHighlightTheirButtonUntilATouch()
	{
		var levels = new (string, string, string)[] { ("0 4", "ConcreteButton", "Concrete"), ("0 5", "CableButton", "Cable"),
			("0 7", "SteelButton", "Steel"), ("1 0", "SaveButton", "SaveLoad"), ("0 2", null, "Triangles") };
		foreach ((string level, string button, string box) in levels)
		{
			Run("level " + level, "frames 2");
			if (button == null)
			{
				Run("press Ok");
			}
			Run("wait 0.6");
			Assert.True(On("TutorialMsgBox_" + box) && (button == null || Lit(button)));
			Run("tap 512 600");
			Assert.False(On("TutorialMsgBox_" + box) || button != null && Lit(button));
		}
		// a touch before it shows: it never does
		Run("level 0 4", "frames 5", "tap 512 600", "wait 1");
		Assert.False(On("TutorialMsgBox_Concrete") || Lit("ConcreteButton"));
		// the truck's waits for its button
		Run("level 0 1", "press Ok", "press SimulateButton", "wait 0.6", "tap 512 600");
		Assert.True(On("TutorialMsgBox_TruckDrive") && Lit("TruckButton"));
		Run("press TruckButton");
		Assert.False(On("TutorialMsgBox_TruckDrive") || Lit("TruckButton"));
	}

	[Fact]
	public void HighlightPulsesAlongTheCurveAndEndingRestoresTheButton()
	{
		Run("level 0 4", "wait 0.6");
		Transform button = GameObject.Find("ConcreteButton").transform;
		Assert.Equal(0.4f, button.localPosition.z, 3);
		Assert.NotNull(button.Find("Additional_Glow"));
		AnimationCurve curve = Get<AnimationCurvesManager>().tutorialHighLightButton;
		List<float> scales = new List<float>();
		for (int i = 0; i < 90; i++)
		{
			Run("frames 1");
			scales.Add(button.localScale.x);
		}
		Assert.Equal(curve.Evaluate(0.5f), scales.Max(), 2);
		Assert.Equal(1.2f, scales.Max(), 2);
		Assert.Equal(1f, scales.Min(), 2);
		Assert.Equal(scales[20], scales[80], 3);
		Run("tap 512 600");
		Assert.Equal(Vector3.one, button.localScale);
		Assert.Equal(0f, button.localPosition.z);
		Assert.Null(button.Find("Additional_Glow"));
	}

	[Fact]
	public void AnimatedDestroyWaitsForTheDisappearingAnimation()
	{
		Run("level 0 4", "wait 0.6");
		GameObject.Find("TutorialMsgBox_Concrete").AddComponent<Animation>().AddClip("Disappear", 0.5f);
		Run("tap 512 600");
		Assert.True(On("TutorialMsgBox_Concrete"));
		Run("wait 0.5");
		Assert.False(On("TutorialMsgBox_Concrete"));
	}
}
