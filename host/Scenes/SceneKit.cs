using UnityEngine;

// The pieces the scene builders repeat: objects, GUI buttons and labels, cameras.
public static class SceneKit
{
	public const int GUI = 8;

	public static GameObject Make(string name, Transform parent, float x, float y, int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static tk2dTextMesh Label(Transform parent, string name, float x, float y, string text)
	{
		GameObject go = Make(name, parent, x, y, GUI);
		go.AddComponent<MeshRenderer>();
		tk2dTextMesh mesh = go.AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	public static tk2dSprite Sprite(Transform parent, string name, float x, float y, params string[] spriteNames)
	{
		GameObject go = Make(name, parent, x, y, GUI);
		go.AddComponent<MeshRenderer>();
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.spriteNames = spriteNames;
		return sprite;
	}

	public static BoxCollider Box(GameObject go, float width, float height)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1);
		return box;
	}

	// A GUI button: sprite "button_<name without Button>" with _down and _disabled variants.
	public static SpriteButton Button(Transform parent, string name, float x, float y, float width = 60, float height = 60)
	{
		string up = "button_" + name.Replace("Button", "").ToLowerInvariant();
		tk2dSprite sprite = Sprite(parent, name, x, y, up, up + "_down", up + "_disabled");
		Box(sprite.gameObject, width, height);
		SpriteButton button = sprite.gameObject.AddComponent<SpriteButton>();
		button.up = up;
		button.over = up;
		button.down = up + "_down";
		button.disabled = up + "_disabled";
		return button;
	}

	public static Camera Cam(string name, string tag, float size, int cullingMask)
	{
		GameObject go = Make(name, null, 0, 0);
		go.tag = tag;
		go.transform.position = new Vector3(0, 0, -10);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = size;
		cam.cullingMask = cullingMask;
		return cam;
	}

	public static Camera MainCamera()
	{
		return Cam("Main Camera", "MainCamera", 5, ~(1 << GUI));
	}

	public static Camera GuiCamera()
	{
		return Cam("GUICamera", "GUICamera", 384, 1 << GUI);
	}

	// A screen with a GUI camera and a title.
	public static Transform TitleScreen(string name, string title)
	{
		GuiCamera();
		Transform root = Make(name, null, 0, 0, GUI).transform;
		Label(root, "Title", 0, 340, title);
		return root;
	}
}
