using System;
using System.Collections;
using UnityEngine;

public class ShaderReferences : MonoBehaviour
{
	// Unity warms up the game's shaders here; the stand-in engine has none to compile
	public IEnumerator LoadShaders(Action onLoaded)
	{
		yield return null;
		Debug.Log("Shaders loaded");
		onLoaded();
	}
}
