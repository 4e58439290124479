/*
 * Runs a two-screen splash. screen2 starts hidden; WeiterButton swaps to it, KaufenButton opens
 * the full-version shop URL and then loads Overview, and SpäterButton loads Overview directly. Any
 * other button name logs an error.
 */
using UnityEngine;

[AddComponentMenu("TordeRel/Bridge/GUI/DemoSplashScreenButtonHandler")]
public class DemoSplashScreenButtonHandler : ButtonHandler {
	public Transform screen1;
	public Transform screen2;
	
	void Awake() {
		// Both screen references are checked in Awake, so a missing one is reported before Start
		// hides screen2.
		ReferenceChecker.Check(this.gameObject, screen1);
		ReferenceChecker.Check(this.gameObject, screen2);
	}
	
	void Start() {
		Widget.SetEnabledBranchAll(screen2, false);
	}
	
	public override void OnButtonPressed(Button button) {
		switch (button.name) {
		case "WeiterButton":
			Widget.SetEnabledBranchAll(screen1, false);
			Widget.SetEnabledBranchAll(screen2, true);
			break;
		case "KaufenButton":
			Application.OpenURL( URLLabel.GetShopURL_FullVersion() );
			LoadOverview();
			break;
		case "SpäterButton":
			LoadOverview();
			break;
		default:
			Debug.LogError( base.name + ":ButtonHandler: Unhandled button press '" + button.name + "'" );
			break;
		}
	}
	
	private static void LoadOverview() {
		// Loads Overview through the LevelLoadingScreen scene.
		ScreenController.Instance.LoadSceneWithLoadingScene( "LevelLoadingScreen", "Overview" );
	}
	
	public override void OnButtonEntered(Button button) {}
	public override void OnButtonExited(Button button) {}
}
