// Stand-in for Unity's engine (UnityEngine): time, logging, application, screen, player prefs, input, Android bridge, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("Log", message); }
		public static void LogWarning(object message) { Engine.Print("Warning", message); }
		public static void LogError(object message) { Engine.Print("Error", message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Polish, Portuguese, Russian, Spanish, Turkish, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static bool isEditor => false;
		public static bool isMobilePlatform => false;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath => Engine.dataPath;
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quitRequested = true;
		}
	}

	public static class QualitySettings
	{
		public static int maxQueuedFrames { get; set; } = 2;
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		public static int width => 1024;
		public static int height => 768;
		public static float dpi => 0;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
	}

	public static class SystemInfo
	{
		public static string deviceModel => "PC";
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	// Kept in PlayerPrefs.txt in Engine.dataPath, one "key<TAB>value" a line (the game keeps only ints).
	public static class PlayerPrefs
	{
		static Dictionary<string, int> _prefs;

		static string FilePath => Path.Combine(Engine.dataPath, "PlayerPrefs.txt");

		internal static void Unload() { _prefs = null; }

		static Dictionary<string, int> Prefs
		{
			get
			{
				if (_prefs == null)
				{
					_prefs = new Dictionary<string, int>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] p = line.Split('\t');
							_prefs[p[0]] = int.Parse(p[1], CultureInfo.InvariantCulture);
						}
					}
				}
				return _prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) { Save(); } }

		public static void Save()
		{
			File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0, Mouse1, Mouse2
	}

	// State set by the host through Engine.Set...; edges computed at the start of each Engine.Step.
	public static class Input
	{
		internal static Vector3 _mouse;
		internal static bool[] _held = new bool[3], _was = new bool[3], _down = new bool[3], _up = new bool[3];
		internal static HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _keysWas = new HashSet<KeyCode>(), _keysDown = new HashSet<KeyCode>();
		internal static float _scroll;

		internal static void NewFrame()
		{
			for (int b = 0; b < 3; b++)
			{
				_down[b] = _held[b] && !_was[b];
				_up[b] = !_held[b] && _was[b];
				_was[b] = _held[b];
			}
			_keysDown = new HashSet<KeyCode>(_keys.Except(_keysWas));
			_keysWas = new HashSet<KeyCode>(_keys);
		}

		internal static void EndFrame()
		{
			_scroll = 0;
			Array.Clear(_down);
			Array.Clear(_up);
			_keysDown.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			_mouse = Vector3.zero;
			Array.Clear(_held);
			Array.Clear(_was);
			_keys.Clear();
			_keysWas.Clear();
		}

		public static Vector3 mousePosition => _mouse;
		public static bool mousePresent => true;
		public static bool GetMouseButton(int button) => _held[button];
		public static bool GetMouseButtonDown(int button) => _down[button];
		public static bool GetMouseButtonUp(int button) => _up[button];
		public static bool GetKey(KeyCode key) => _keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? _scroll : 0;
	}

	// There is no Java VM here: every Java class or object fails to load.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new Exception("no Java VM here"); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
}
