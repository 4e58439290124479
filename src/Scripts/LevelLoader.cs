using UnityEngine;

public class LevelLoader : SingletonMonoBehaviour<LevelLoader>
{
	public const int NUMBER_OF_LEVELS_PER_PACK = 8;

	public int currentLevel = -1;

	public bool IsLastLevel(int level)
	{
		return level == LastLevel();
	}

	public int LastLevel()
	{
		return NUMBER_OF_LEVELS_PER_PACK - 1;
	}

	public void Reset()
	{
		currentLevel = -1;
	}

	public string GetLocalizedCurrentLevelName()
	{
		int currentRegion = RegionLoader.Instance.currentRegion;
		return Localizer.Text("LC_Region" + currentRegion + "Level" + currentLevel + "_Name");
	}
}
