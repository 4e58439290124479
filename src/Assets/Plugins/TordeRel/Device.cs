using UnityEngine;

public static class Device
{
	const float TABLET_MIN_DIAGONAL_INCHES = 7f;

	public static bool IsTablet()
	{
		if (!Application.isMobilePlatform || Screen.dpi <= 0)
		{
			return false;
		}
		return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi >= TABLET_MIN_DIAGONAL_INCHES;
	}
}
