public class BridgeLeaderboard
{
	public string id;

	public BridgeLeaderboard(string id)
	{
		this.id = id;
	}

	public void Report(int score)
	{
		TordeRel.GamersNetwork.GamersNetwork.ReportScore(id, score);
	}
}
