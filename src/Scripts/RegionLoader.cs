using UnityEngine;

public class RegionLoader : SingletonMonoBehaviour<RegionLoader>
{
	public const int NUMBER_OF_REGIONS = 4;

	public int currentRegion = -1;
	public bool hasAccomplishedPreviousLevel;

	public bool IsLastRegion(int region)
	{
		return region == NUMBER_OF_REGIONS - 1;
	}

	public void Reset()
	{
		currentRegion = -1;
	}

	public void LoadCurrentRegion()
	{
		ScreenController.Instance.LoadSceneWithLoadingScene("LevelLoadingScreen", "Region" + currentRegion);
	}
}
