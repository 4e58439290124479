using UnityEngine;

public static class Widget
{
	public enum ComponentMask
	{
		SpriteButton,
		AllButCamera,
		AllButRendererCamera
	}

	// Enables or disables the masked components of root and all its descendants.
	public static void SetEnabledBranch(Transform root, ComponentMask mask, bool enabled)
	{
		if (mask == ComponentMask.SpriteButton)
		{
			foreach (SpriteButton button in root.GetComponentsInChildren<SpriteButton>(true))
			{
				button.enabled = enabled;
			}
			return;
		}
		_SetBranch(root, enabled, false, mask == ComponentMask.AllButCamera);
	}

	public static void SetEnabledBranchAll(Transform root, bool enabled)
	{
		_SetBranch(root, enabled, true, true);
	}

	static void _SetBranch(Transform root, bool enabled, bool cameras, bool renderers)
	{
		foreach (Behaviour behaviour in root.GetComponentsInChildren<Behaviour>(true))
		{
			if (cameras || !(behaviour is Camera))
			{
				behaviour.enabled = enabled;
			}
		}
		foreach (Collider collider in root.GetComponentsInChildren<Collider>(true))
		{
			collider.enabled = enabled;
		}
		if (renderers)
		{
			foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>(true))
			{
				renderer.enabled = enabled;
			}
		}
	}

	// Sprite stretchers, pointable widgets and screen-edge layouts adapt the GUI to the screen; the scenes here have none.
	public static void InitializeTk2dSpriteStretchers(Camera guiCamera) { }
	public static void InitializePointableWidgets(Camera guiCamera) { }
	public static void InitializeScreenEdgeLayouts(Camera guiCamera) { }
}
