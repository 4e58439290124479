using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

// The typed commands: each drives the engine as a player (or, for `move`, as Unity's physics) would.
// Run returns what the command prints: the dump, an "error: ..." line, or nothing.
public static class Commands
{
	public const float FRAME_TIME = 1f / 60f;
	const int MAX_LOAD_FRAMES = 600;
	const int DRAG_STEPS = 10;
	const int DOUBLE_TAP_GAP_FRAMES = 2;

	public static string Run(string line)
	{
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
		{
			return "";
		}
		try
		{
			switch (a[0])
			{
			case "frames":
				Frames(int.Parse(a[1], CultureInfo.InvariantCulture));
				return "";
			case "wait":
				Frames((int)Math.Ceiling(Number(a[1]) / FRAME_TIME - 0.001));
				return "";
			case "press":
				return Press(line.Trim().Substring(5).Trim());
			case "tap":
				Tap(Number(a[1]), Number(a[2]));
				return "";
			case "doubletap":
				Tap(Number(a[1]), Number(a[2]));
				Frames(DOUBLE_TAP_GAP_FRAMES);
				Tap(Number(a[1]), Number(a[2]));
				return "";
			case "drag":
				Drag(new Vector3(Number(a[1]), Number(a[2]), 0), new Vector3(Number(a[3]), Number(a[4]), 0));
				return "";
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(a[1], true);
				Engine.SetKey(key, true);
				Frames(1);
				Engine.SetKey(key, false);
				Frames(1);
				return "";
			case "scroll":
				Engine.SetScroll(Number(a[1]));
				Frames(1);
				return "";
			case "level":
				return Level(int.Parse(a[1], CultureInfo.InvariantCulture), int.Parse(a[2], CultureInfo.InvariantCulture));
			case "scene":
				SceneManager.LoadScene(a[1]);
				return RunUntilSceneIsActive(a[1]);
			case "move":
				return Move(a[1], Number(a[2]), Number(a[3]));
			case "pause":
			case "resume":
				Engine.SendApplicationPause(a[0] == "pause");
				Frames(1);
				return "";
			case "dump":
				return Dump();
			case "quit":
				Engine.SendApplicationQuit();
				return "";
			}
			return Error("unknown command '" + a[0] + "'");
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is OverflowException)
		{
			return Error("bad arguments: " + line.Trim());
		}
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static string Error(string message)
	{
		return "error: " + message;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Step(FRAME_TIME);
		}
	}

	// runs at least one frame, then frames until the scene is the active one and its objects have started
	public static string RunUntilSceneIsActive(string scene)
	{
		for (int i = 0; i < MAX_LOAD_FRAMES; i++)
		{
			Frames(1);
			if (SceneManager.GetActiveScene().name == scene)
			{
				Frames(1);
				return "";
			}
		}
		return Error("scene '" + scene + "' did not become active");
	}

	// what the level-selection screens do
	static string Level(int region, int level)
	{
		RegionLoader.Instance.currentRegion = region;
		LevelLoader.Instance.currentLevel = level;
		string scene = "Region" + region + "Level" + level;
		ScreenController.Instance.LoadSceneWithLoadingScene("LevelLoadingScreen", scene);
		return RunUntilSceneIsActive(scene);
	}

	static void Click(Vector3 position)
	{
		Engine.SetMousePosition(position);
		Engine.SetMouseButton(0, true);
		Frames(1);
		Engine.SetMouseButton(0, false);
		Frames(1);
	}

	static void Tap(float x, float y)
	{
		Click(new Vector3(x, y, 0));
	}

	static void Drag(Vector3 from, Vector3 to)
	{
		Engine.SetMousePosition(from);
		Engine.SetMouseButton(0, true);
		Frames(1);
		for (int i = 1; i <= DRAG_STEPS; i++)
		{
			Engine.SetMousePosition(Vector3.Lerp(from, to, (float)i / DRAG_STEPS));
			Frames(1);
		}
		Engine.SetMouseButton(0, false);
		Frames(1);
	}

	// taps the centre of the collider of the active object NAME (one whose collider is enabled, if any) through its camera
	static string Press(string name)
	{
		GameObject target = null;
		bool inactive = false;
		foreach (GameObject go in AllObjects())
		{
			BoxCollider box = go.name == name ? go.GetComponent<BoxCollider>() : null;
			if (box == null)
			{
				continue;
			}
			if (!go.activeInHierarchy)
			{
				inactive = true;
			}
			else if (box.enabled)
			{
				target = go;
				break;
			}
			else if (target == null)
			{
				target = go;
			}
		}
		if (target == null)
		{
			return Error(inactive ? "'" + name + "' is inactive" : "no object '" + name + "' with a collider");
		}
		BoxCollider collider = target.GetComponent<BoxCollider>();
		Vector3 centre = target.transform.position + Vector3.Scale(target.transform.lossyScale, collider.center);
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.enabled && (cam.cullingMask & (1 << target.layer)) != 0)
			{
				Click(cam.WorldToScreenPoint(centre));
				return "";
			}
		}
		return Error("no camera sees '" + name + "'");
	}

	// the physics engine's part: puts a body somewhere
	static string Move(string name, float x, float y)
	{
		foreach (GameObject go in AllObjects())
		{
			if (go.name == name && go.activeInHierarchy)
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null)
				{
					body.position = new Vector3(x, y, body.position.z);
				}
				else
				{
					go.transform.position = new Vector3(x, y, go.transform.position.z);
				}
				return "";
			}
		}
		return Error("no active object '" + name + "'");
	}

	// the scene's objects and those given to DontDestroyOnLoad, depth first, inactive ones too
	static IEnumerable<GameObject> AllObjects()
	{
		Stack<Transform> open = new Stack<Transform>();
		List<GameObject> roots = new List<GameObject>(Engine.RootObjects());
		for (int i = roots.Count - 1; i >= 0; i--)
		{
			open.Push(roots[i].transform);
		}
		while (open.Count > 0)
		{
			Transform t = open.Pop();
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--)
			{
				open.Push(t.GetChild(i));
			}
		}
	}

	// the active scene as text: each active object, indented by depth, with what it shows
	public static string Dump()
	{
		StringBuilder text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			Dump(text, root.transform, 1);
		}
		return text.ToString();
	}

	static void Dump(StringBuilder text, Transform t, int depth)
	{
		GameObject go = t.gameObject;
		if (!go.activeSelf)
		{
			return;
		}
		text.Append(' ', 2 * depth).Append(go.name);
		tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
		if (mesh != null)
		{
			text.Append(" text=\"").Append((mesh.text + "").Replace("\n", "\\n")).Append('"');
		}
		tk2dSprite sprite = go.GetComponent<tk2dSprite>();
		if (sprite != null)
		{
			text.Append(" sprite=").Append(sprite.CurrentSpriteName);
		}
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && renderer.enabled)
		{
			text.Append(" renderer");
		}
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && collider.enabled)
		{
			text.Append(" collider");
		}
		SpriteButton button = go.GetComponent<SpriteButton>();
		if (button != null)
		{
			text.Append(" button(enabled=").Append(button.enabled ? "true" : "false")
				.Append(" isEnabled=").Append(button.isEnabled ? "true" : "false")
				.Append(" toggled=").Append(button.isToggledOn ? "true" : "false").Append(')');
		}
		text.Append('\n');
		for (int i = 0; i < t.childCount; i++)
		{
			Dump(text, t.GetChild(i), depth + 1);
		}
	}
}
