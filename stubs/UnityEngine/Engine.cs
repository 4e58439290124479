// Stand-in for Unity's engine (UnityEngine): the player loop, scenes, lifecycle messages and the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> _roots = new List<GameObject>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<GameObject> _prefabs = new List<GameObject>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly List<MonoBehaviour> _toWake = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
		static readonly object[] _noArgs = new object[0];
		static string _dataPath, _pendingScene;
		internal static string _sceneName = "";

		public static List<string> logLines = new List<string>();
		public static bool echoLog = true;
		public static bool isBuilding { get; private set; }
		public static bool quitRequested { get; internal set; }
		public static bool hasQuit { get; private set; }

		public static string dataPath
		{
			get
			{
				if (_dataPath == null)
				{
					dataPath = Path.Combine(Path.GetTempPath(), "BridgeConstructorData");
				}
				return _dataPath;
			}
			set
			{
				_dataPath = value;
				Directory.CreateDirectory(value);
				PlayerPrefs.Unload();
			}
		}

		internal static void LoadScene(string name) { _pendingScene = name; }
		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }
		public static GameObject[] RootObjects() => _roots.ToArray();

		public static void SetMousePosition(Vector3 pos) { Input._mouse = pos; }
		public static void SetMouseButton(int button, bool down) { Input._held[button] = down; }
		public static void SetScroll(float value) { Input._scroll = value; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				Input._keys.Add(key);
			}
			else
			{
				Input._keys.Remove(key);
			}
		}

		public static void SendApplicationPause(bool paused) { Live<MonoBehaviour>(false).ForEach(mb => Call(mb, "OnApplicationPause", paused)); }
		public static void SendApplicationQuit() { hasQuit = true; Live<MonoBehaviour>(false).ForEach(mb => Call(mb, "OnApplicationQuit")); }

		// The tree stays out of the scene as an asset: no messages, not found, not unloaded; Instantiate makes live copies.
		public static GameObject MakePrefab(GameObject go)
		{
			_roots.Remove(go);
			_prefabs.Add(go);
			go._prefab = true;
			return go;
		}

		public static void Step(float deltaTime = 1f / 60f)
		{
			if (_pendingScene != null)
			{
				LoadNow();
			}
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			Input.NewFrame();
			Run("FixedUpdate");
			// like Unity's usual order, the latest created (children after parents) start first
			foreach (MonoBehaviour mb in Enumerable.Reverse(Live<MonoBehaviour>(false)))
			{
				if (!mb._started && mb._awake && mb.isActiveAndEnabled && !mb._destroyed)
				{
					mb._started = true;
					Call(mb, "Start");
				}
			}
			Run("Update");
			RunCoroutines(false);
			foreach (Animation a in Live<Animation>(false))
			{
				if (a.enabled)
				{
					a.Advance(deltaTime);
				}
			}
			Run("LateUpdate");
			RunCoroutines(true);
			List<Object> dead = new List<Object>(_toDestroy);
			_toDestroy.Clear();
			dead.ForEach(DestroyNow);
			Input.EndFrame();
			// Application.Quit: the application ends after this frame
			if (quitRequested && !hasQuit)
			{
				SendApplicationQuit();
			}
		}

		public static void Reset()
		{
			_roots.Concat(_prefabs).ToList().ForEach(DestroyNow);
			_roots.Clear();
			_prefabs.Clear();
			_coroutines.Clear();
			_toDestroy.Clear();
			_toWake.Clear();
			_pendingScene = null;
			_sceneName = "";
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.Clear();
			PlayerPrefs.Unload();
			RenderTexture.active = null;
			quitRequested = hasQuit = false;
			logLines.Clear();
		}

		static void LoadNow()
		{
			string name = _pendingScene;
			_pendingScene = null;
			_roots.Where(r => !r._ddol).ToList().ForEach(DestroyNow);
			_sceneName = name;
			if (!_scenes.TryGetValue(name, out Action build))
			{
				Debug.LogWarning("Scene '" + name + "' couldn't be loaded: no builder registered for it");
				return;
			}
			isBuilding = true;
			try
			{
				build();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			finally
			{
				isBuilding = false;
			}
			List<MonoBehaviour> wake = _toWake.Where(mb => !mb._go.isPrefab).ToList();
			_toWake.Clear();
			wake.ForEach(WakeOne);
		}

		internal static void Print(string level, object message)
		{
			string line = "[" + level + "] " + (message ?? "Null").ToString().Replace("\r\n", " | ").Replace('\r', '\n').Replace("\n", " | ");
			logLines.Add(line);
			if (echoLog)
			{
				Console.WriteLine(line);
			}
		}

		static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + " | " + e.StackTrace?.Split('\n')[0].Trim());
		}

		internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o)._go;

		// Objects of the loaded scene and DontDestroyOnLoad, depth first; prefabs are never part of it.
		internal static List<T> Live<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (GameObject root in _roots.ToArray())
			{
				Walk(root, includeInactive, go => list.AddRange(go._comps.OfType<T>()));
			}
			return list;
		}

		internal static void Walk(GameObject go, bool includeInactive, Action<GameObject> action)
		{
			if (includeInactive || go.activeInHierarchy)
			{
				action(go);
				foreach (Transform child in go.transform._children.ToArray())
				{
					Walk(child._go, includeInactive, action);
				}
			}
		}

		static MethodInfo Method(Type type, string name, int args)
		{
			if (!_methods.TryGetValue((type, name, args), out MethodInfo m))
			{
				for (Type t = type; m == null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				}
				_methods[(type, name, args)] = m;
			}
			return m;
		}

		static void Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), name, args.Length);
			if (m != null)
			{
				Invoke(c, m, args);
			}
		}

		static void Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb)
				{
					mb.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		internal static void Send(GameObject go, string name, bool hasValue, object value)
		{
			bool found = false;
			foreach (Component c in go._comps.ToArray())
			{
				MethodInfo m = (hasValue ? Method(c.GetType(), name, 1) : null) ?? Method(c.GetType(), name, 0);
				if (m != null)
				{
					found = true;
					Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : _noArgs);
				}
			}
			if (!found)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		static void Run(string message)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>(false))
			{
				if (mb._started && mb.isActiveAndEnabled && !mb._destroyed)
				{
					Call(mb, message);
				}
			}
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (isBuilding)
				{
					_toWake.Add(mb);
				}
				else if (!c._go.isPrefab)
				{
					WakeOne(mb);
				}
			}
		}

		static void WakeOne(MonoBehaviour mb)
		{
			if (!mb._awake && !mb._destroyed && mb._go.activeInHierarchy)
			{
				mb._awake = true;
				Call(mb, "Awake");
			}
			if (mb._awake && !mb._on && mb.enabled && !mb._destroyed && mb._go.activeInHierarchy)
			{
				mb._on = true;
				Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb._on)
			{
				mb._on = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void EnableChanged(MonoBehaviour mb)
		{
			if (mb.enabled && !mb._go.isPrefab)
			{
				WakeOne(mb);
			}
			else
			{
				Disable(mb);
			}
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.activeInHierarchy == was || isBuilding || go.isPrefab)
			{
				return;
			}
			if (was)
			{
				Sleep(go);
			}
			else
			{
				Walk(go, false, g => g._comps.OfType<MonoBehaviour>().ToList().ForEach(WakeOne));
			}
		}

		static void Sleep(GameObject go)
		{
			Walk(go, true, g => g._comps.OfType<MonoBehaviour>().ToList().ForEach(mb =>
			{
				mb.StopAllCoroutines();
				Disable(mb);
			}));
		}

		internal static void DestroyLater(Object o)
		{
			if (o != null && !_toDestroy.Contains(o))
			{
				_toDestroy.Add(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null || o is Transform)
			{
				return;
			}
			if (o is GameObject go)
			{
				Sleep(go);
				Walk(go, true, g => g._comps.OfType<MonoBehaviour>().Where(mb => mb._awake).ToList().ForEach(mb => Call(mb, "OnDestroy")));
				Walk(go, true, g =>
				{
					g._destroyed = true;
					g._comps.ForEach(c => c._destroyed = true);
				});
				Transform p = go.transform._parent;
				if (p == null)
				{
					_roots.Remove(go);
					_prefabs.Remove(go);
				}
				else
				{
					p._children.Remove(go.transform);
				}
			}
			else
			{
				if (o is MonoBehaviour mb)
				{
					Disable(mb);
					if (mb._awake)
					{
						Call(mb, "OnDestroy");
					}
				}
				(o as Component)?._go._comps.Remove((Component)o);
				o._destroyed = true;
			}
		}

		internal static void RunCoroutines(bool endOfFrame)
		{
			int n = _coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = _coroutines[i];
				if (co._done)
				{
					continue;
				}
				if (co._owner._destroyed || !co._owner._go.activeInHierarchy)
				{
					co._done = true;
					continue;
				}
				object w = co._wait;
				bool ready = endOfFrame ? w is WaitForEndOfFrame
					: w is WaitForEndOfFrame ? false
					: w is Coroutine c ? c._done
					: Time.frameCount > co._frame && (!(w is WaitForSeconds) || Time.time + 1e-4f >= co._until);
				if (ready)
				{
					Advance(co);
				}
			}
			if (endOfFrame)
			{
				_coroutines.RemoveAll(c => c._done);
			}
		}

		internal static void Advance(Coroutine co)
		{
			try
			{
				if (!co._routine.MoveNext())
				{
					co._done = true;
					_coroutines.Where(p => p._wait == co && !p._done).ToList().ForEach(Advance);
					return;
				}
			}
			catch (Exception e)
			{
				co._done = true;
				LogException(e);
				return;
			}
			object y = co._routine.Current;
			if (y is IEnumerator routine)
			{
				y = co._owner.StartCoroutine(routine);
			}
			co._wait = y;
			co._frame = Time.frameCount;
			if (y is WaitForSeconds w)
			{
				co._until = Time.time + w._seconds;
			}
		}

		// Deep copy of the object's tree; fields are copied and references into the tree point at the copies.
		internal static Object Clone(Object original, Vector3? position)
		{
			GameObject src = GameObjectOf(original);
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component c && !(c is Transform))
				{
					var to = (Component)pair.Value;
					foreach (FieldInfo f in Fields(c.GetType()))
					{
						f.SetValue(to, Remap(f.GetValue(c), map));
					}
					to.OnCloned(c);
				}
			}
			if (isBuilding)
			{
				_toWake.AddRange(map.Values.OfType<MonoBehaviour>());
			}
			else
			{
				Walk(copy, false, g => g._comps.OfType<MonoBehaviour>().ToList().ForEach(WakeOne));
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, _activeSelf = src._activeSelf };
			Transform t = go.transform, st = src.transform;
			if (parent != null)
			{
				_roots.Remove(go);
				t._parent = parent;
				parent._children.Add(t);
			}
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localRotation = st.localRotation;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src._comps.Where(c => !(c is Transform)))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc._go = go;
				go._comps.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st._children)
			{
				CopyTree(child._go, t, map);
			}
			return go;
		}

		// Instance fields of the component's classes below Component (Behaviour's enabled flag included); events and [NonSerialized] left out.
		static FieldInfo[] Fields(Type type)
		{
			if (!_fields.TryGetValue(type, out FieldInfo[] fields))
			{
				var list = new List<FieldInfo>();
				for (Type t = type; t != typeof(Component); t = t.BaseType)
				{
					if (t != typeof(MonoBehaviour))
					{
						list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
					}
				}
				_fields[type] = fields = list.ToArray();
			}
			return fields;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
			{
				return map.TryGetValue(o, out Object m) ? m : o;
			}
			if (v is Array a)
			{
				a = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < a.Length; i++)
					{
						a.SetValue(Remap(a.GetValue(i), map), i);
					}
				}
				return a;
			}
			Type t = v?.GetType();
			if (t == null || !t.IsGenericType)
			{
				return v;
			}
			Type d = t.GetGenericTypeDefinition();
			if (d == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					list.Add(Remap(e, map));
				}
				return list;
			}
			return d == typeof(Dictionary<,>) || d == typeof(HashSet<>) ? Activator.CreateInstance(t, v) : v;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public GameObject[] GetRootGameObjects() => Engine.RootObjects().Where(r => !r._ddol).ToArray();
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine._sceneName };
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}
