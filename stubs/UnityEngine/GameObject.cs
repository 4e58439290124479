// Stand-in for Unity's engine (UnityEngine): GameObject and Transform (translation and scale only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _comps = new List<Component>();
		internal bool _activeSelf = true, _ddol, _prefab;
		readonly Transform _transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = new Transform { _go = this };
			_comps.Add(_transform);
			Engine._roots.Add(this);
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent._go.activeInHierarchy);
		internal bool isPrefab => _transform.root._go._prefab;
		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			if (_activeSelf != value)
			{
				bool was = activeInHierarchy;
				_activeSelf = value;
				Engine.ActiveChanged(this, was);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c._go = this;
			_comps.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
		public Component GetComponent(Type type) => _comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => _comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Engine.Walk(this, includeInactive, go => list.AddRange(go._comps.OfType<T>()));
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				T c = t._go.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, false, null); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, true, value); }

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] p = name.TrimStart('/').Split('/', 2);
				GameObject root = Engine._roots.FirstOrDefault(r => r.name == p[0] && r.activeInHierarchy);
				Transform t = root == null ? null : p.Length == 1 ? root.transform : root.transform.Find(p[1]);
				return t != null && t._go.activeInHierarchy ? t._go : null;
			}
			return Engine.Live<Transform>(false).FirstOrDefault(t => t.name == name)?._go;
		}

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live<Transform>(false).Where(t => t._go.tag == tag).Select(t => t._go).ToArray();
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		Vector3 _localPosition, _localScale = Vector3.one;

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);
		public Vector3 position { get => TransformParent(_localPosition); set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		public Transform root => _parent == null ? this : _parent.root;
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

		Vector3 TransformParent(Vector3 p) => _parent == null ? p : _parent.TransformPoint(p);
		public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, d = p - position;
			return new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
		}

		public Transform parent { get => _parent; set => SetParent(value, true); }

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (parent == _parent)
			{
				return;
			}
			Vector3 pos = position, scale = lossyScale;
			bool was = _go.activeInHierarchy;
			if (_parent == null)
			{
				Engine._roots.Remove(_go);
			}
			else
			{
				_parent._children.Remove(this);
			}
			_parent = parent;
			if (parent == null)
			{
				Engine._roots.Add(_go);
			}
			else
			{
				parent._children.Add(this);
			}
			if (worldPositionStays)
			{
				position = pos;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				_localScale = new Vector3(ps.x != 0 ? scale.x / ps.x : 0, ps.y != 0 ? scale.y / ps.y : 0, ps.z != 0 ? scale.z / ps.z : 0);
			}
			Engine.ActiveChanged(_go, was);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t._children.FirstOrDefault(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string n) => Find(n);
	}
}
