using UnityEngine;

public class Leaderboards : SingletonMonoBehaviour<Leaderboards>
{
	public BridgeLeaderboard GetRegionLevelLeaderboard(int region)
	{
		if (region < 0 || region >= RegionLoader.NUMBER_OF_REGIONS)
		{
			return null;
		}
		return new BridgeLeaderboard("Region" + region);
	}

	public BridgeLeaderboard GetOverallLeadeboard()
	{
		return new BridgeLeaderboard("Overall");
	}
}
