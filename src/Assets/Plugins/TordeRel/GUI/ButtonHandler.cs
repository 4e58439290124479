using UnityEngine;

// Receives the events of the Buttons on its object and below; they switch on button.name.
public abstract class ButtonHandler : MonoBehaviour
{
	public abstract void OnButtonPressed(Button button);
	public abstract void OnButtonEntered(Button button);
	public abstract void OnButtonExited(Button button);
}
