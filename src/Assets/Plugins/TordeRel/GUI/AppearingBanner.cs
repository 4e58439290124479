using UnityEngine;

public class AppearingBanner : SingletonMonoBehaviour<AppearingBanner>
{
	public void ShowBanner(float delay, float appearTime, float showTime, float repeatTime, float startOffset)
	{
		Debug.Log("Showing banner");
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = true;
		}
	}
}
