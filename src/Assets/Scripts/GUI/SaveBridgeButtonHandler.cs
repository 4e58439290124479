using UnityEngine;

public class SaveBridgeButtonHandler : ButtonHandler
{
	private int _region;
	private int _level;

	public void OnEnter()
	{
		_region = RegionLoader.Instance.currentRegion;
		_level = LevelLoader.Instance.currentLevel;
		UpdateSlotLabels(transform, _region, _level, -1);
	}

	// each slot's "Label" says whether the slot is used; the marked one is the last saved or loaded
	public static void UpdateSlotLabels(Transform dialog, int region, int level, int markedSavegame)
	{
		for (int i = 0; i < SavegameController.NUMBER_OF_SAVEGAMES; i++)
		{
			string text = "Slot " + (i + 1);
			if (!SavegameController.Instance.HasSavegame(region, level, i))
			{
				text += " (empty)";
			}
			else if (i == markedSavegame)
			{
				text += " (last)";
			}
			tk2dTextMesh label = dialog.Find("Slot" + i + "/Label").GetComponent<tk2dTextMesh>();
			label.text = text;
			label.Commit();
		}
	}

	public override void OnButtonPressed(Button button)
	{
		if (button.name.StartsWith("Slot"))
		{
			int savegame = int.Parse(button.name.Substring(4));
			SavegameController.Instance.CreateSavegame(_region, _level, savegame);
			Ingame.Instance.SaveScreenshot(savegame);
			Ingame.Instance.previousSavegame = savegame;
			Ingame.Instance.SetEditState();
		}
		else if (button.name == "BackButton")
		{
			Ingame.Instance.SetEditState();
		}
		else
		{
			Debug.LogError(name + ":ButtonHandler: Unhandled button press '" + button.name + "'");
		}
	}

	public override void OnButtonEntered(Button button) {}
	public override void OnButtonExited(Button button) {}
}
