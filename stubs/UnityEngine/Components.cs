// Stand-in for Unity's engine (UnityEngine): colliders, raycasts, renderers, bodies, joints, cameras and legacy animation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public abstract bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// Slab test against the axis-aligned world box; a ray starting inside hits at distance 0.
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center), h = Vector3.Scale(s, size) / 2;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - Math.Abs(h.x), c.y - Math.Abs(h.y), c.z - Math.Abs(h.z) }, hi = { c.x + Math.Abs(h.x), c.y + Math.Abs(h.y), c.z + Math.Abs(h.z) };
			float tMin = 0, tMax = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			if (tMin > tMax)
			{
				return false;
			}
			hitInfo = new RaycastHit { collider = this, distance = tMin, point = ray.GetPoint(tMin) };
			return true;
		}
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Engine.Live<Collider>(false))
			{
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out RaycastHit hit, maxDistance))
				{
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}
	}

	public struct LayerMask
	{
		static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "GUI" };
		public static int NameToLayer(string layerName) => Array.IndexOf(_names, layerName);
	}

	public class Material : Object
	{
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}

		public Material(string name)
		{
			this.name = name;
		}

		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
		public Material sharedMaterial { get => material; set => material = value; }
		public Material[] materials { get => material == null ? new Material[0] : new[] { material }; set => material = value.FirstOrDefault(); }
	}

	public class MeshRenderer : Renderer
	{
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	// No physics engine: a body only keeps its settings; it moves when told to.
	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public float drag { get; set; }
		public float mass { get; set; } = 1;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public float breakForce { get; set; } = Mathf.Infinity;
		public Vector3 anchor { get; set; }
		public Vector3 currentForce => Vector3.zero;
	}

	public class HingeJoint : Joint
	{
	}

	// Every camera is orthographic, looking along +z from its position.
	public class Camera : Behaviour
	{
		public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
		public static Camera[] allCameras => Engine.Live<Camera>(false).Where(c => c.enabled).ToArray();
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public void Render() { }

		float Unit => Screen.height / 2f / orthographicSize;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / Unit, c.y + (p.y - Screen.height / 2f) / Unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (p.x - c.x) * Unit, Screen.height / 2f + (p.y - c.y) * Unit, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 pos) => new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0)), Vector3.forward);
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
		public bool enabled { get; set; }
		public float time { get => normalizedTime * length; set => normalizedTime = length > 0 ? value / length : 0; }
		internal AnimationState Copy() => (AnimationState)MemberwiseClone();
	}

	// Clips are given by the host with AddClip(name, length); the first one is the default clip.
	public class Animation : Behaviour
	{
		List<AnimationState> _states = new List<AnimationState>();

		public AnimationState this[string name] => _states.FirstOrDefault(s => s.name == name);
		public bool isPlaying => _states.Any(s => s.enabled);
		public void AddClip(string name, float length) { _states.Add(new AnimationState { name = name, length = length }); }

		public bool Play() => _states.Count > 0 && Play(_states[0].name);

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s != null)
			{
				s.enabled = true;
			}
			return s != null;
		}

		public void Rewind() { _states.ForEach(s => s.normalizedTime = 0); }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in _states.Where(s => s.enabled))
			{
				s.normalizedTime += s.length > 0 ? s.speed * dt / s.length : 0;
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
				{
					s.normalizedTime -= Mathf.Floor(s.normalizedTime);
				}
				else if (s.wrapMode != WrapMode.ClampForever && (s.speed > 0 && s.normalizedTime >= 1 || s.speed < 0 && s.normalizedTime <= 0))
				{
					s.normalizedTime = Mathf.Clamp01(s.normalizedTime);
					s.enabled = false;
				}
			}
		}

		internal override void OnCloned(Component original)
		{
			_states = ((Animation)original)._states.Select(s => s.Copy()).ToList();
		}
	}
}
