using UnityEngine;

// The Credits screen: the back button or Escape goes back to the start menu.
public class CreditsButtonHandler : ButtonHandler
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
		case "BackButton":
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
