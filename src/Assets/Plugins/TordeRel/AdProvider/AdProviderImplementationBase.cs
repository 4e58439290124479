using UnityEngine;

namespace TordeRel.AdProvider
{
	// Base of the ad-network adapters: by default a network has nothing cached, so nothing is shown.
	public abstract class AdProviderImplementationBase : MonoBehaviour, IAdProviderImplementation
	{
		public virtual void CacheMoreApps()
		{
			_Log("caching more apps");
		}

		public virtual void CacheAllFullscreenAds(bool b)
		{
			_Log("caching all fullscreen ads");
		}

		public virtual bool HasCachedMoreApps()
		{
			return false;
		}

		public virtual bool ShowMoreApps()
		{
			_Log("no more apps cached");
			return false;
		}

		public virtual bool ShowFullscreenAd(AdLocation location)
		{
			_Log("no fullscreen ad cached for " + location);
			return false;
		}

		void _Log(string message)
		{
			Debug.Log(GetType().Name + ": " + message);
		}
	}
}
