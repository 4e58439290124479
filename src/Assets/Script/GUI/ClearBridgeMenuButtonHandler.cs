/*
 * Confirmation dialog for clearing the bridge. Yes resets the edit in Ingame, and both Yes and No
 * release the input locks through editMapButtonHandler before destroying the dialog.
 */
using UnityEngine;

public class ClearBridgeMenuButtonHandler : ButtonHandler {
	
	public EditMapButtonHandler editMapButtonHandler;
	
	public override void OnButtonPressed(Button button) {
		switch (button.name) {
		case "Yes":
			Ingame.Instance.ResetEdit();
			editMapButtonHandler.FreeIngameInputLocks();
			Destroy(this.gameObject);
			break;
		case "No":
			editMapButtonHandler.FreeIngameInputLocks();
			Destroy(this.gameObject);
			break;
		}
	}
	
	public override void OnButtonEntered (Button button) {}
	public override void OnButtonExited (Button button) {}		
}
