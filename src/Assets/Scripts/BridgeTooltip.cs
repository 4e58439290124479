public class BridgeTooltip
{
	public enum Tip
	{
		None
	}
}
