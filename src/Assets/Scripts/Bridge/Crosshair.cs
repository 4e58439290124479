using UnityEngine;

/**
 *  The build crosshair on the GUI layer, following the pointer.
 */
public class Crosshair : MonoBehaviour
{
	public void Show()
	{
		_SetVisible(true);
	}

	public void Hide()
	{
		_SetVisible(false);
	}

	private void _SetVisible(bool isVisible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = isVisible;
		}
	}

	public void UpdatePosition(Camera guiCamera, Vector2 screenPosition)
	{
		Vector3 pos = guiCamera.ScreenToWorldPoint(screenPosition);
		pos.z = transform.position.z;
		transform.position = pos;
	}
}
