public static class EntryScene
{
	public const string sceneName = "EntryScene";

	static bool _isRunningFromEntryScene;

	// Called by the application object when it awakes in the active scene.
	public static void NotifyApplicationStarted(string activeScene)
	{
		_isRunningFromEntryScene = activeScene == sceneName;
	}

	public static bool IsRunningFromEntryScene()
	{
		return _isRunningFromEntryScene;
	}
}
