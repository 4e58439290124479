using UnityEngine;

public class DefaultScreenshots : SingletonMonoBehaviour<DefaultScreenshots>
{
	public Vector2 screenshotSize = new Vector2(256, 192);
	public Vector2 facebookScreenshotSize = new Vector2(512, 384);
	public int facebookScreenshotJPEGQuality = 75;
}
