using System.Collections.Generic;
using System.Linq;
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

		protected IEnumerable<AdProviderImplementationBase> GetUniqueImplementations()
		{
			return _implementations.Values.SelectMany(list => list).OfType<AdProviderImplementationBase>().Distinct();
		}

		static IEnumerable<IAdProviderImplementation> _GetImplementations(ImplementationClass implementationClass)
		{
			List<IAdProviderImplementation> list;
			if (_current != null && _current._implementations.TryGetValue(implementationClass, out list))
				return list;
			return Enumerable.Empty<IAdProviderImplementation>();
		}

		public static void ShowFullscreenAd(AdLocation location)
		{
			if (!_GetImplementations(_locationClasses[location]).Any(impl => impl.ShowFullscreenAd(location)))
				Debug.Log("AdProvider: no fullscreen ad shown at " + location);
		}

		public static void ShowMoreApps()
		{
			if (!_GetImplementations(ImplementationClass.MoreApps).Any(impl => impl.ShowMoreApps()))
				Debug.Log("AdProvider: no more apps shown");
		}

		public static bool HasCachedMoreApps()
		{
			return _GetImplementations(ImplementationClass.MoreApps).Any(impl => impl.HasCachedMoreApps());
		}
	}
}
