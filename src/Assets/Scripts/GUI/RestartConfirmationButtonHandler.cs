using UnityEngine;

// The RestartConfirmation screen: Yes resets the profile (bought credits stay) and goes back to the start menu; No or Escape goes back.
public class RestartConfirmationButtonHandler : ButtonHandler
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ExitConfirmationButtonHandler.LoadStartMenu();
		}
	}

	public override void OnButtonPressed(Button button)
	{
		switch (button.name)
		{
		case "YesButton":
			PlayerProfile.Instance.Reset(true);
			ExitConfirmationButtonHandler.LoadStartMenu();
			break;
		case "NoButton":
			ExitConfirmationButtonHandler.LoadStartMenu();
			break;
		default:
			Debug.LogError(name + ":ButtonHandler: Unhandled button press '" + button.name + "'");
			break;
		}
	}

	public override void OnButtonEntered(Button button) {}
	public override void OnButtonExited(Button button) {}
}
