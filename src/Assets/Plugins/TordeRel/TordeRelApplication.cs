using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class TordeRelApplication : SingletonMonoBehaviour<TordeRelApplication>
{
	public string applicationVersion;
	public bool isDebugLoggingStatus = true;

	[SerializeField]
	bool _isDemoVersion = true;

	public event Action ApplicationQuitEvent;
	public event Action<bool> ApplicationPauseEvent;

	public bool isDemoVersion
	{
		get { return _isDemoVersion; }
	}

	// Genuine = installed from the Play Store.
	public bool isGenuineApp
	{
		get { return AndroidHelper.GetPackageInstaller() == "com.android.vending"; }
	}

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
		EntryScene.NotifyApplicationStarted(SceneManager.GetActiveScene().name);
	}

	protected void OnApplicationQuit()
	{
		PreOnApplicationQuit();
		if (ApplicationQuitEvent != null)
		{
			ApplicationQuitEvent();
		}
		PostOnApplicationQuit();
	}

	protected void OnApplicationPause(bool paused)
	{
		PreOnApplicationPause();
		if (ApplicationPauseEvent != null)
		{
			ApplicationPauseEvent(paused);
		}
		PostOnApplicationPause();
	}

	protected abstract void PreOnApplicationQuit();
	protected abstract void PostOnApplicationQuit();
	protected abstract void PreOnApplicationPause();
	protected abstract void PostOnApplicationPause();
}
