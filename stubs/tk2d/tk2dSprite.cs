// Stand-in for 2D Toolkit's tk2dSprite: its sprite is an index into the sprite names the scene gives it.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public string[] spriteNames = new string[0];
	public int spriteId;

	public string CurrentSpriteName
	{
		get { return spriteId >= 0 && spriteId < spriteNames.Length ? spriteNames[spriteId] : null; }
	}

	public void SetSpriteIdByName(string spriteName)
	{
		int id = Array.IndexOf(spriteNames, spriteName);
		if (id < 0)
		{
			id = spriteNames.Length;
			Array.Resize(ref spriteNames, id + 1);
			spriteNames[id] = spriteName;
		}
		spriteId = id;
	}
}
