using UnityEngine;

// A Button showing a tk2dSprite per state (sprite names); a toggle button shows "down" while toggled on.
public class SpriteButton : Button
{
	public string up;
	public string down;
	public string over;
	public string disabled;

	bool _isEnabled = true;

	public bool isToggledOn { get; private set; }

	public bool isEnabled
	{
		get { return _isEnabled; }
		set
		{
			_isEnabled = value;
			UpdateSpriteIds();
		}
	}

	protected override bool IsInteractive()
	{
		return _isEnabled;
	}

	public void SetToggledOn(bool toggledOn)
	{
		isToggledOn = toggledOn;
		UpdateSpriteIds();
	}

	public void UpdateSpriteIds()
	{
		string spriteName = isToggledOn ? down : up;
		if (!_isEnabled && !string.IsNullOrEmpty(disabled))
		{
			spriteName = disabled;
		}
		if (!string.IsNullOrEmpty(spriteName))
		{
			GetComponent<tk2dSprite>().SetSpriteIdByName(spriteName);
		}
	}
}
