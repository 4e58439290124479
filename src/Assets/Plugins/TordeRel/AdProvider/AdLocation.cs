namespace TordeRel.AdProvider
{
	public enum AdLocation
	{
		Startup
	}
}
