using UnityEngine;

public class LoadBridgeButtonHandler : ButtonHandler
{
	private int _region;
	private int _level;

	public void OnEnter(int region, int level, int previousSavegame)
	{
		_region = region;
		_level = level;
		SaveBridgeButtonHandler.UpdateSlotLabels(transform, region, level, previousSavegame);
	}

	public override void OnButtonPressed(Button button)
	{
		if (button.name.StartsWith("Slot"))
		{
			int savegame = int.Parse(button.name.Substring(4));
			SavegameController savegameController = SavegameController.Instance;
			if (savegameController.HasSavegame(_region, _level, savegame))
			{
				savegameController.LoadSavegame(_region, _level, savegame);
				Ingame.Instance.previousSavegame = savegame;
				Ingame.Instance.SetEditState();
			}
			else
			{
				Debug.Log("Savegame slot " + savegame + " is empty: nothing to load");
			}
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
