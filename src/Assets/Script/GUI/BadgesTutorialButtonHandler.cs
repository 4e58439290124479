/*
 * Pressing the button named Ok starts the badge tutorial in Ingame and destroys this dialog; other
 * button names are ignored.
 */
using UnityEngine;
using Bridge.Plugins.Telemetry;

public class BadgesTutorialButtonHandler : ButtonHandler {
	public override void OnButtonPressed(Button button) {
		switch (button.name) {
		case "Ok":
			Ingame.Instance.InitializePushBadgeTutorial();
			Destroy(this.gameObject);
			break;
		}
	}
	
	public override void OnButtonEntered (Button button) {}
	public override void OnButtonExited (Button button) {}	
}
