using UnityEngine;

public static class UnityExtensions
{
	public static bool IsPlatformWithMouse()
	{
		return Input.mousePresent && !Application.isMobilePlatform;
	}

	// A child (any descendant when recursive, inactive ones too) with that name, or null.
	public static GameObject FindChildWithName(this GameObject go, string name, bool recursive)
	{
		foreach (Transform child in go.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
			if (recursive)
			{
				GameObject found = child.gameObject.FindChildWithName(name, true);
				if (found != null)
				{
					return found;
				}
			}
		}
		return null;
	}
}
