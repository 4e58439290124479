namespace TordeRel.AdProvider
{
	public interface IAdProviderImplementation
	{
		void CacheMoreApps();
		void CacheAllFullscreenAds(bool b);
		bool HasCachedMoreApps();
		bool ShowMoreApps();
		bool ShowFullscreenAd(AdLocation location);
	}
}
