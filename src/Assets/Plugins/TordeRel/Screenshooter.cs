using UnityEngine;

public class Screenshooter : SingletonMonoBehaviour<Screenshooter>
{
	// Renders on top of what the texture holds (no clearing).
	public static void TakeScreenshot(Camera camera, RenderTexture renderTexture)
	{
		camera.targetTexture = renderTexture;
		camera.Render();
		camera.targetTexture = null;
	}

	public static byte[] GetRenderTextureAsPNG(Vector2 size, RenderTexture renderTexture)
	{
		Texture2D texture = _ReadPixels(size, renderTexture);
		byte[] bytes = texture.EncodeToPNG();
		Destroy(texture);
		return bytes;
	}

	public byte[] GetRenderTextureAsJPEG(Vector2 size, RenderTexture renderTexture, int quality)
	{
		Texture2D texture = _ReadPixels(size, renderTexture);
		byte[] bytes = texture.EncodeToJPG(quality);
		Destroy(texture);
		return bytes;
	}

	static Texture2D _ReadPixels(Vector2 size, RenderTexture renderTexture)
	{
		RenderTexture previous = RenderTexture.active;
		RenderTexture.active = renderTexture;
		Texture2D texture = new Texture2D((int)size.x, (int)size.y, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, size.x, size.y), 0, 0);
		texture.Apply();
		RenderTexture.active = previous;
		return texture;
	}
}
