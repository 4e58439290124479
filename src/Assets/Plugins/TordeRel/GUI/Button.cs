using UnityEngine;

// A GUI button on an object with a collider: mouse down and up over it is a press, told to the nearest ButtonHandler up the hierarchy.
public class Button : MonoBehaviour
{
	bool _isPressed;

	protected virtual bool IsInteractive()
	{
		return true;
	}

	protected void Update()
	{
		if (!IsInteractive())
		{
			_isPressed = false;
			return;
		}
		if (Input.GetMouseButtonDown(0) && _IsMouseOver())
		{
			_isPressed = true;
			_Handler().OnButtonEntered(this);
		}
		else if (Input.GetMouseButtonUp(0) && _isPressed)
		{
			_isPressed = false;
			if (_IsMouseOver())
			{
				_Handler().OnButtonPressed(this);
			}
			else
			{
				_Handler().OnButtonExited(this);
			}
		}
	}

	ButtonHandler _Handler()
	{
		return GetComponentInParent<ButtonHandler>();
	}

	// Seen through the first camera that renders the button's layer.
	bool _IsMouseOver()
	{
		Collider buttonCollider = GetComponent<Collider>();
		if (buttonCollider == null || !buttonCollider.enabled)
		{
			return false;
		}
		foreach (Camera camera in Camera.allCameras)
		{
			if ((camera.cullingMask & (1 << gameObject.layer)) != 0)
			{
				RaycastHit hit;
				return buttonCollider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity);
			}
		}
		return false;
	}
}
