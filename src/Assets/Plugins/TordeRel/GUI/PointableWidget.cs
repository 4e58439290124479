using UnityEngine;

public class PointableWidget : MonoBehaviour
{
	// True when the pointer is a mouse (no finger offset needed).
	public static bool isMouse()
	{
		return UnityExtensions.IsPlatformWithMouse();
	}
}
