// Stand-in for Unity's engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		readonly int _id = ++_nextId;
		string _name = "";
		internal bool _destroyed;

		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => _id;

		static bool IsNull(Object o) => (object)o == null || o._destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DontDestroyOnLoad(Object obj) { Engine.GameObjectOf(obj).transform.root.gameObject._ddol = true; }
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = (T)Engine.Clone(original, position);
			Engine.GameObjectOf(copy).transform.rotation = rotation;
			return copy;
		}
		public static Object FindObjectOfType(Type type) => Engine.Live<Component>(false).FirstOrDefault(type.IsInstanceOfType);
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public class Component : Object
	{
		internal GameObject _go;
		public GameObject gameObject => _go;
		public Transform transform => _go.transform;
		public override string name { get => _go.name; set => _go.name = value; }
		public string tag { get => _go.tag; set => _go.tag = value; }
		public bool CompareTag(string tag) => _go.CompareTag(tag);
		public T GetComponent<T>() => _go.GetComponent<T>();
		public Component GetComponent(Type type) => _go.GetComponent(type);
		public T[] GetComponents<T>() => _go.GetComponents<T>();
		public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
		public void SendMessage(string methodName) { _go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
		internal virtual void OnCloned(Component original) { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					if (this is MonoBehaviour mb && !Engine.isBuilding)
					{
						Engine.EnableChanged(mb);
					}
				}
			}
		}

		public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awake, _on, _started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { _routine = routine, _owner = this };
			Engine._coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine._coroutines)
			{
				if (co._owner == (object)this)
				{
					co._done = true;
				}
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator _routine;
		internal MonoBehaviour _owner;
		internal object _wait;
		internal float _until;
		internal int _frame;
		internal bool _done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
