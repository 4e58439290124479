using UnityEngine;

public class EditMapButtonHandler : ButtonHandler
{
	public GameObject clearBridgeMenuPrefab;

	// set while the clear dialog is open: the build screen's buttons do nothing
	// (disabling them would not hold: Ingame re-enables the foldouts' buttons every frame)
	private bool _isInputLocked;

	public override void OnButtonPressed(Button button)
	{
		if (_isInputLocked)
		{
			Debug.Log("Build screen input is locked while the clear dialog is open");
			return;
		}
		Ingame ingame = Ingame.Instance;
		BridgeController bridgeController = BridgeController.Instance;
		switch (button.name)
		{
		case "WoodButton":
			ingame.SetCurrentBuildType(BridgeLinkType.Wood);
			break;
		case "SteelButton":
			ingame.SetCurrentBuildType(BridgeLinkType.Steel);
			break;
		case "ConcreteButton":
			ingame.SetCurrentBuildType(BridgeLinkType.Concrete);
			break;
		case "CableButton":
			ingame.SetCurrentBuildType(BridgeLinkType.Cable);
			break;
		case "SimulateButton":
			ingame.SetSimulateState();
			ingame.DeinitializePlayTutorial();
			break;
		case "UndoButton":
			ingame.UndoLastConstructionStep();
			ingame.DeinitializeUndoTutorial();
			break;
		case "ClearButton":
			_isInputLocked = true;
			Instantiate(clearBridgeMenuPrefab).GetComponent<ClearBridgeMenuButtonHandler>().editMapButtonHandler = this;
			break;
		case "ZoomInButton":
			ingame.ZoomIn();
			break;
		case "ZoomOutButton":
			ingame.ZoomOut();
			break;
		case "SaveButton":
			ingame.SetSaveState();
			break;
		case "LoadButton":
			ingame.SetLoadState();
			break;
		case "UnlockFreeBuildModeButton":
			UnlockFreeBuildMode();
			break;
		case "CarButton":
			ingame.AddCars();
			ingame.DeinitializeCarDriveTutorial();
			break;
		case "TruckButton":
			ingame.AddTrucks();
			ingame.DeinitializeTruckDriveTutorial();
			break;
		case "PauseButton":
			bool paused = !bridgeController.isSimulationPaused;
			bridgeController.SetSimulationPaused(paused);
			ingame.SetPauseButtonState(paused);
			break;
		case "StressButton":
			bool showStress = !bridgeController.GetShowStress();
			bridgeController.SetShowStress(showStress);
			((SpriteButton)button).SetToggledOn(showStress);
			break;
		case "EditButton":
			ingame.SetEditState();
			break;
		default:
			Debug.LogError(name + ":ButtonHandler: Unhandled button press '" + button.name + "'");
			break;
		}
	}

	private void UnlockFreeBuildMode()
	{
		PlayerProfile profile = PlayerProfile.Instance;
		if (LevelController.Instance.freeBuildMode)
		{
			Debug.Log("Free build mode is already unlocked");
		}
		else if (profile.ingameCredits > 0)
		{
			profile.ingameCredits--;
			profile.SaveProfile();
			LevelController.Instance.freeBuildMode = true;
			Ingame.Instance.ShowMessageBox(Ingame.Instance.messageFreeBuildModeUnlocked);
		}
		else
		{
			Debug.Log("No ingame credits left: free build mode stays locked");
		}
	}

	public void FreeIngameInputLocks()
	{
		_isInputLocked = false;
	}

	public override void OnButtonEntered(Button button) {}
	public override void OnButtonExited(Button button) {}
}
