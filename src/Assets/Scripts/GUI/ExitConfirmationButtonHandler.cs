using UnityEngine;

// The ExitConfirmation screen: Yes quits the application; No or Escape goes back to the start menu.
public class ExitConfirmationButtonHandler : ButtonHandler
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			LoadStartMenu();
		}
	}

	public override void OnButtonPressed(Button button)
	{
		switch (button.name)
		{
		case "YesButton":
			Application.Quit();
			break;
		case "NoButton":
			LoadStartMenu();
			break;
		default:
			Debug.LogError(name + ":ButtonHandler: Unhandled button press '" + button.name + "'");
			break;
		}
	}

	public static void LoadStartMenu()
	{
		ScreenController.Instance.LoadSceneWithLoadingScene("MenuLoadingScreen", "StartMenu");
	}

	public override void OnButtonEntered(Button button) {}
	public override void OnButtonExited(Button button) {}
}
