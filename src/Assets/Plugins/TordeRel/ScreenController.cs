using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenController : SingletonMonoBehaviour<ScreenController>
{
	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	public void LoadSceneWithLoadingScene(string loadingScene, string scene)
	{
		Debug.Log("Loading scene '" + scene + "'");
		SceneManager.LoadScene(loadingScene);
		StartCoroutine(_LoadAfterLoadingScene(scene));
	}

	// The loading scene is shown for one frame, then the scene is loaded.
	IEnumerator _LoadAfterLoadingScene(string scene)
	{
		yield return null;
		SceneManager.LoadScene(scene);
	}
}
