using System.Collections.Generic;
using UnityEngine;

namespace TordeRel.AdProvider
{
	public abstract class AdProvider : MonoBehaviour
	{
		public enum ImplementationClass
		{
			MainMenu,
			MainMenu_extra,
			InGame,
			BuildAndTest,
			GameOver,
			OutOfLives,
			MoreApps,
			Promotions,
			Mediation
		}

		static readonly Dictionary<AdLocation, ImplementationClass> _locationClasses = new Dictionary<AdLocation, ImplementationClass>
		{
			{ AdLocation.Startup, ImplementationClass.MainMenu }
		};

		static AdProvider _current;

		readonly Dictionary<ImplementationClass, List<IAdProviderImplementation>> _implementations = new Dictionary<ImplementationClass, List<IAdProviderImplementation>>();

		public static bool isInitialized { get; private set; }

		void Start()
		{
			_current = this;
			_CreateImplementations();
			OnImplementationsInitialized();
			isInitialized = true;
		}

		void OnDestroy()
		{
			if (_current == this)
			{
				_current = null;
				isInitialized = false;
			}
		}

		protected abstract void _CreateImplementations();

		protected virtual void OnImplementationsInitialized()
		{
		}

		protected void AddImplementation(ImplementationClass implementationClass, IAdProviderImplementation implementation)
		{
			if (implementation == null)
				return;

			List<IAdProviderImplementation> list;
			if (!_implementations.TryGetValue(implementationClass, out list))
				_implementations[implementationClass] = list = new List<IAdProviderImplementation>();
			if (!list.Contains(implementation))
				list.Add(implementation);
		}

		protected List<AdProviderImplementationBase> GetUniqueImplementations()
		{
			List<AdProviderImplementationBase> unique = new List<AdProviderImplementationBase>();
			foreach (List<IAdProviderImplementation> list in _implementations.Values)
			{
				foreach (IAdProviderImplementation implementation in list)
				{
					AdProviderImplementationBase impl = implementation as AdProviderImplementationBase;
					if (impl != null && !unique.Contains(impl))
						unique.Add(impl);
				}
			}
			return unique;
		}

		static List<IAdProviderImplementation> _GetImplementations(ImplementationClass implementationClass)
		{
			List<IAdProviderImplementation> list;
			if (_current != null && _current._implementations.TryGetValue(implementationClass, out list))
				return list;
			return new List<IAdProviderImplementation>();
		}

		public static void ShowFullscreenAd(AdLocation location)
		{
			foreach (IAdProviderImplementation impl in _GetImplementations(_locationClasses[location]))
			{
				if (impl.ShowFullscreenAd(location))
					return;
			}
			Debug.Log("AdProvider: no fullscreen ad shown at " + location);
		}

		public static void ShowMoreApps()
		{
			foreach (IAdProviderImplementation impl in _GetImplementations(ImplementationClass.MoreApps))
			{
				if (impl.ShowMoreApps())
					return;
			}
			Debug.Log("AdProvider: no more apps shown");
		}

		public static bool HasCachedMoreApps()
		{
			foreach (IAdProviderImplementation impl in _GetImplementations(ImplementationClass.MoreApps))
			{
				if (impl.HasCachedMoreApps())
					return true;
			}
			return false;
		}
	}
}
