using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialButtonHandler : ButtonHandler
{
	[Serializable]
	public class TutorialElement
	{
		public string text; // Localizer key
		public bool enableUndoButton;
	}

	public TutorialElement current;

	private List<TutorialElement> _elements;
	private int _index;

	public void ShowTutorial(List<TutorialElement> elements, Camera guiCamera)
	{
		_elements = elements;
		_index = 0;
		Widget.SetEnabledBranchAll(transform, true);
		ShowCurrent();
	}

	private void ShowCurrent()
	{
		current = _elements[_index];
		tk2dTextMesh label = transform.Find("Text").GetComponent<tk2dTextMesh>();
		label.text = Localizer.Text(current.text);
		label.Commit();
	}

	public override void OnButtonPressed(Button button)
	{
		switch (button.name)
		{
		case "Ok":
			Ingame ingame = Ingame.Instance;
			TutorialElement closed = current;
			_index++;
			if (_index < _elements.Count)
			{
				ShowCurrent();
			}
			else
			{
				current = null;
				ingame.SetEditState();
			}
			// a closed message ends its tutorial
			if (closed == ingame.messageUndoRight)
			{
				ingame.DeinitializeUndoTutorial();
			}
			break;
		default:
			Debug.LogError(name + ":ButtonHandler: Unhandled button press '" + button.name + "'");
			break;
		}
	}

	public override void OnButtonEntered(Button button) {}
	public override void OnButtonExited(Button button) {}
}
