using UnityEngine;

// Starts the game in this process: registers the scenes, loads the entry scene and runs frames until the start menu is up.
public static class Game
{
	public const string FIRST_SCENE = "StartMenu";

	public static void Start(string dataDir)
	{
		Engine.dataPath = dataDir;
		EntrySceneBuilder.Register();
		MenuScenes.Register();
		BadgeScenes.Register();
		LevelScenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("EntryScene");
		string error = Commands.RunUntilSceneIsActive(FIRST_SCENE);
		if (error.Length > 0)
		{
			Debug.LogError(error);
		}
	}
}
