using System.Collections;
using UnityEngine;

public class AppearingBanner : SingletonMonoBehaviour<AppearingBanner>
{
	Vector3 _scale;

	protected override void Awake()
	{
		base.Awake();
		_scale = transform.localScale;
	}

	// The banner shows delay seconds after the call, growing in over appearTime, stays showTime seconds and hides;
	// it shows again repeatTime seconds after it hid, and so on. startOffset: how far into that timeline it starts.
	public void ShowBanner(float delay, float appearTime, float showTime, float repeatTime, float startOffset)
	{
		StopAllCoroutines();
		StartCoroutine(_ShowBanner(delay, appearTime, showTime, repeatTime, startOffset));
	}

	IEnumerator _ShowBanner(float delay, float appearTime, float showTime, float repeatTime, float startOffset)
	{
		bool isShown = false;
		for (float elapsed = startOffset; ; elapsed += Time.deltaTime)
		{
			float cycleTime = elapsed - delay;
			if (cycleTime >= 0f)
			{
				cycleTime %= appearTime + showTime + repeatTime;
			}
			bool show = cycleTime >= 0f && cycleTime < appearTime + showTime;
			if (show != isShown)
			{
				isShown = show;
				Debug.Log(show ? "Showing banner" : "Hiding banner");
			}
			foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			{
				r.enabled = show;
			}
			transform.localScale = _scale * (cycleTime < appearTime ? Mathf.Clamp01(cycleTime / appearTime) : 1f);
			yield return null;
		}
	}
}
