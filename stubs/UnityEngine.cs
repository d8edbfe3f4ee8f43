// Stand-in for the Unity engine (UnityEngine), which no registry serves: only the members that the
// scripts call, done plainly, and a frame loop (Engine) through which the host runs the scene.
// Physics is plain: every collider is an axis-aligned box of its size, centred on its object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}

namespace UnityEngine
{
	/// <summary>The host's side of the engine: the scene, game time, timers and the frame loop.</summary>
	public static class Engine
	{
		public const float DeltaTime = 0.02f;
		public static double time;
		public static int frameCount;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<GameObject> toDestroy = new List<GameObject>();
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		public static void Reset()
		{
			objects.Clear(); timers.Clear(); routines.Clear(); toDestroy.Clear(); contacts.Clear();
			time = 0; frameCount = 0;
			Input.Clear();
			Input.mousePosition = Vector3.zero;
			Application.hasQuit = false;
		}

		public static void Run(double seconds)
		{
			for (int i = (int)Math.Round(seconds / DeltaTime); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			time += DeltaTime;
			foreach (var b in Behaviours().Where(b => b.live && !b.started && b.createdFrame < frameCount).ToList())
			{
				if (!b.live || b.started) continue;
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in Behaviours().Where(b => b.started).ToList())
				if (b.live) Call(b, "Update");
			foreach (var t in timers.Where(t => t.due <= time + 1e-6).ToList())
			{
				if (!timers.Contains(t)) continue;
				if (t.repeat > 0) t.due += t.repeat; else timers.Remove(t);
				t.action();
			}
			foreach (var r in routines.Where(r => r.dueFrame <= frameCount && r.due <= time + 1e-6).ToList())
				if (!r.stopped) Step(r);
			Physics2D.Step();
			foreach (var go in toDestroy.ToList()) go.DestroyNow();
			toDestroy.Clear();
			Input.Clear();
		}

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>());
		}

		/// <summary>Every object active in the hierarchy, roots in creation order, each followed by its children.</summary>
		internal static IEnumerable<GameObject> Hierarchy()
		{
			return objects.Where(o => o.transform.parent == null && o.activeSelf).ToList().SelectMany(o => o.transform.Tree()).Select(t => t.gameObject);
		}

		internal static void Step(Routine r)
		{
			try
			{
				if (!r.it.MoveNext()) { routines.Remove(r); return; }
				var w = r.it.Current as WaitForSeconds;
				r.due = w != null ? time + w.seconds : 0;
				r.dueFrame = w != null ? 0 : frameCount + 1;
			}
			catch (Exception e) { routines.Remove(r); Log(e); }
		}

		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>Calls a method, public or private, given the arguments if it takes them, else none.</summary>
		internal static object Call(object target, string method, params object[] args)
		{
			var key = (target.GetType(), method);
			if (!methods.TryGetValue(key, out var found))
				methods[key] = found = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(x => x.Name == method).ToArray();
			var m = found.FirstOrDefault(x => x.GetParameters().Length == args.Length) ?? found.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Log(e.InnerException); }
			return null;
		}

		internal static void Log(Exception e)
		{
			Console.Error.WriteLine(e);
		}
	}

	internal class Timer
	{
		public Object owner;
		public double due, repeat;
		public string name;
		public Action action;
	}

	internal class Routine
	{
		public MonoBehaviour owner;
		public string name;
		public IEnumerator it;
		public double due;
		public int dueFrame;
		public bool stopped;
	}

	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsDestroyed { get { return destroyed; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return o is Object other && this == other; }

		public override int GetHashCode() { return id; }

		public static void Destroy(Object obj)
		{
			var go = obj as GameObject;
			// Only a GameObject is destroyed here; passing a component does nothing, whereas Unity
			// removes that component.
			if (go) Engine.toDestroy.Add(go);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Hierarchy().SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Clone(((GameObject)original).transform, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (var pair in map)
			{
				if (pair.Key is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				// Only public instance fields are copied into the clone, so private fields marked
				// SerializeField, which Unity copies, start at their defaults here.
				foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			}
			copy.transform.RefreshTree();
			return copy;
		}

		static GameObject Clone(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(t.name) { tag = t.tag, layer = t.gameObject.layer };
			go.activeSelf = t.gameObject.activeSelf;
			go.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(go.transform);
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			map[t.gameObject] = go;
			map[t] = go.transform;
			foreach (var c in t.gameObject.components.Where(c => !(c is Transform)))
				map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (var child in t.children) Clone(child, go.transform, map);
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			c.createdFrame = Engine.frameCount;
			components.Add(c);
			return c;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			transform.RefreshTree();
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = (T)Attach(new T());
			if (c is Behaviour b) b.Refresh();
			return c;
		}

		public void SendMessage(string method, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, method, value);
		}

		public static GameObject Find(string path)
		{
			var parts = path.Split('/');
			foreach (var go in Engine.Hierarchy().Where(o => o.name == parts[0]).ToList())
			{
				var t = go.transform;
				for (int i = 1; t != null && i < parts.Length; i++)
					t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return Engine.Hierarchy().FirstOrDefault(o => o.tag == tag);
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			foreach (var t in transform.Tree(true).ToList())
			{
				t.gameObject.destroyed = true;
				Engine.objects.Remove(t.gameObject);
			}
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Engine.timers.RemoveAll(x => !x.owner);
			Engine.routines.RemoveAll(x => !x.owner);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal int createdFrame;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal override bool IsDestroyed { get { return gameObject.destroyed; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string value) { return gameObject.tag == value; }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true, awoken, live;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; Refresh(); } }

		/// <summary>Sends Awake, OnEnable and OnDisable as the object's state now asks.</summary>
		internal void Refresh()
		{
			bool active = gameObject.activeInHierarchy;
			if (active && !awoken) { awoken = true; Engine.Call(this, "Awake"); }
			if (!active && this is MonoBehaviour m) m.StopAllCoroutines();
			// Awake may have deactivated the object.
			bool should = isEnabled && gameObject.activeInHierarchy;
			if (should == live) return;
			live = should;
			Engine.Call(this, should ? "OnEnable" : "OnDisable");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string method, float delay)
		{
			InvokeRepeating(method, delay, 0);
		}

		public void InvokeRepeating(string method, float delay, float repeat)
		{
			Engine.timers.Add(new Timer { owner = this, due = Engine.time + delay, repeat = repeat, name = method, action = () => Engine.Call(this, method) });
		}

		public void CancelInvoke(string method)
		{
			Engine.timers.RemoveAll(t => t.owner == (Object)this && t.name == method);
		}

		public Coroutine StartCoroutine(string method, object value = null)
		{
			var it = (IEnumerator)Engine.Call(this, method, value);
			if (it == null) return null;
			var r = new Routine { owner = this, name = method, it = it };
			Engine.routines.Add(r);
			Engine.Step(r);
			return new Coroutine();
		}

		/// <summary>Stops this behaviour's coroutines of that name; all of them when it is null.</summary>
		public void StopCoroutine(string method)
		{
			foreach (var r in Engine.routines.Where(r => r.owner == this && (method == null || r.name == method)).ToList()) { r.stopped = true; Engine.routines.Remove(r); }
		}

		public void StopAllCoroutines()
		{
			StopCoroutine(null);
		}
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				RefreshTree();
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }

		public Vector3 position
		{
			// World position is just the parent's world position plus the local position; parent
			// rotation and scale are ignored, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 localEulerAngles
		{
			get { return new Vector3(Wrap(localRotation.x), Wrap(localRotation.y), Wrap(localRotation.z)); }
		}

		static float Wrap(float angle) { return ((angle % 360) + 360) % 360; }

		public void LookAt(Vector3 point)
		{
			var d = point - position;
			float rad = 180 / (float)Math.PI;
			localRotation = Quaternion.Euler(-(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * rad, (float)Math.Atan2(d.x, d.z) * rad, 0);
		}

		/// <summary>This transform and the active ones below it; all of them when asked.</summary>
		internal IEnumerable<Transform> Tree(bool all = false)
		{
			yield return this;
			foreach (var c in children.Where(c => c.gameObject.activeSelf || all).ToList())
				foreach (var t in c.Tree(all)) yield return t;
		}

		internal bool IsChildOf(Transform other)
		{
			for (var t = this; t != null; t = t.parentTransform) if (t == other) return true;
			return false;
		}

		internal void RefreshTree()
		{
			foreach (var t in Tree().ToList())
				foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList()) b.Refresh();
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
	}

	/// <summary>Holds Euler angles in degrees, which is all that the scripts need of a rotation.</summary>
	public struct Quaternion
	{
		public float x, y, z;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { x = x, y = y, z = z }; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>Input as the host sets it; a release and a key press last one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static int touchCount;
		static bool mouseUp;
		static KeyCode keyDown;

		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
		public static Touch GetTouch(int index) { return new Touch { position = mousePosition }; }

		/// <summary>The host's tap: a finger lifted at screen (x, y) in the next frame.</summary>
		public static void Tap(float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			touchCount = 1;
			mouseUp = true;
		}

		public static void PressKey(KeyCode key) { keyDown = key; }

		internal static void Clear()
		{
			touchCount = 0;
			mouseUp = false;
			keyDown = KeyCode.None;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Engine.Hierarchy().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		/// <summary>
		/// Screen coordinates are taken as world units with no projection, unlike Unity, which maps
		/// them through the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, transform.position.z + p.z); }

		public Ray ScreenPointToRay(Vector3 p)
		{
			// The ray always starts at (x, y) at the camera's depth and points along +z, whatever
			// the camera's rotation or projection.
			return new Ray { origin = new Vector3(p.x, p.y, transform.position.z), direction = new Vector3(0, 0, 1) };
		}
	}

	/// <summary>A 3D box collider of its size, centred on its object.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (var c in Engine.Hierarchy().SelectMany(o => o.components.OfType<Collider>()))
			{
				var p = c.transform.position;
				float near = 0, far = float.MaxValue;
				if (!Slab(ray.origin.x, ray.direction.x, p.x, c.size.x, ref near, ref far)
					|| !Slab(ray.origin.y, ray.direction.y, p.y, c.size.y, ref near, ref far)
					|| !Slab(ray.origin.z, ray.direction.z, p.z, c.size.z, ref near, ref far)
					|| near >= best) continue;
				best = near;
				hit.transform = c.transform;
			}
			return hit.transform != null;
		}

		/// <summary>Narrows [near, far] to where a ray is within one axis of a box; false when it never is.</summary>
		internal static bool Slab(float origin, float direction, float centre, float size, ref float near, ref float far)
		{
			float min = centre - size / 2, max = centre + size / 2;
			if (Math.Abs(direction) < 1e-9f) return origin >= min && origin <= max;
			float a = (min - origin) / direction, b = (max - origin) / direction;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}
	}

	public class Rigidbody2D : Component
	{
		public float mass = 1, gravityScale = 1;
		public Vector2 velocity;

		public void AddForce(Vector2 force) { velocity = velocity + force * (Engine.DeltaTime / mass); }
		/// <summary>
		/// The position is ignored, so no torque is added, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }
	}

	/// <summary>A 2D box collider of its size, centred on its object.</summary>
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;

		internal bool Overlaps(Collider2D other)
		{
			Vector2 a = transform.position, b = other.transform.position;
			// The boxes ignore rotation and scale, and edges that only meet do not count as
			// overlapping.
			return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
		}

		internal float DistanceTo(Vector2 p)
		{
			Vector2 c = transform.position;
			float dx = Math.Max(Math.Abs(p.x - c.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(p.y - c.y) - size.y / 2, 0);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
	}

	public class Collision2D
	{
		public Transform transform;
	}

	public struct RaycastHit2D
	{
		public Transform transform;
		public static implicit operator bool(RaycastHit2D hit) { return hit.transform != null; }
	}

	public static class LayerMask
	{
		/// <summary>
		/// Only "DestroyObjects" is known, as layer 8; any other name gives 0, whereas Unity
		/// returns -1 for a name it does not know.
		/// </summary>
		public static int NameToLayer(string layerName) { return layerName == "DestroyObjects" ? 8 : 0; }
	}

	public static class Physics2D
	{
		static IEnumerable<Collider2D> Colliders()
		{
			return Engine.Hierarchy().SelectMany(o => o.components.OfType<Collider2D>()).ToList();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Colliders().Where(c => c.DistanceTo(point) <= radius).ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hit = new RaycastHit2D();
			var d = direction.normalized;
			float best = float.MaxValue;
			foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				var p = c.transform.position;
				float near = 0, far = distance;
				if (!Physics.Slab(origin.x, d.x, p.x, c.size.x, ref near, ref far)
					|| !Physics.Slab(origin.y, d.y, p.y, c.size.y, ref near, ref far) || near >= best) continue;
				best = near;
				hit.transform = c.transform;
			}
			return hit;
		}

		/// <summary>
		/// Moves each body by gravity and velocity; a body that comes to overlap a solid collider goes
		/// back to the last free point on its way and stops. Pairs that newly touch get OnCollisionEnter2D.
		/// </summary>
		internal static void Step()
		{
			var colliders = Colliders().Where(c => !c.isTrigger).ToList();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			foreach (var body in Engine.Hierarchy().Select(o => o.rigidbody2D).Where(b => b != null).ToList())
			{
				body.velocity = body.velocity + new Vector2(0, -9.81f * body.gravityScale * Engine.DeltaTime);
				var t = body.transform;
				Vector3 from = t.position, move = (Vector3)body.velocity * Engine.DeltaTime;
				t.position = from + move;
				var own = body.GetComponent<Collider2D>();
				if (own == null || own.isTrigger) continue;
				var others = colliders.Where(c => !c.transform.IsChildOf(t) && !t.IsChildOf(c.transform)).ToList();
				var hits = others.Where(own.Overlaps).ToList();
				if (hits.Count == 0) continue;
				// Each pair is stored with the lower id first, so a pair found from either body
				// counts once.
				foreach (var c in hits) touching.Add(own.id < c.id ? (own, c) : (c, own));
				float free = 0, blocked = 1;
				// Ten halvings put the body within 1/1024 of its move from the first blocked
				// point.
				for (int i = 0; i < 10; i++)
				{
					float mid = (free + blocked) / 2;
					t.position = from + move * mid;
					if (others.Any(own.Overlaps)) blocked = mid; else free = mid;
				}
				t.position = from + move * free;
				// A blocked body stops dead, with no bounce or sliding, unlike Unity's physics.
				body.velocity = Vector2.zero;
			}
			// Only new contacts are reported; this stub sends no OnCollisionStay2D or
			// OnCollisionExit2D, and trigger colliders send nothing.
			foreach (var pair in touching.Where(p => !Engine.contacts.Contains(p)))
			{
				pair.Item1.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = pair.Item2.transform });
				pair.Item2.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = pair.Item1.transform });
			}
			Engine.contacts = touching;
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>Stands in for an animation clip's event: when eventParameter turns true, eventMethod is sent after eventDelay.</summary>
		public string eventParameter, eventMethod;
		public float eventDelay;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public bool GetBool(string parameter) { return bools.TryGetValue(parameter, out var v) && v; }

		public void SetBool(string parameter, bool value)
		{
			// The event fires only when eventParameter turns from false to true; setting it to
			// true again while it is already true does nothing.
			if (value && !GetBool(parameter) && parameter == eventParameter)
				Engine.timers.Add(new Timer { owner = gameObject, due = Engine.time + eventDelay, action = () => gameObject.SendMessage(eventMethod) });
			bools[parameter] = value;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying stays true until Stop is called, unlike Unity, where it turns false when
			// the clip ends.
			isPlaying = true;
			Console.WriteLine("sound: " + name);
		}

		public void Stop() { isPlaying = false; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	/// <summary>Kept in memory, and in a file of key=value lines when the host names one.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (path != null && File.Exists(path))
				foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('=')))
					values[line.Substring(0, line.IndexOf('='))] = int.Parse(line.Substring(line.IndexOf('=') + 1));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return values.TryGetValue(key, out var v) ? v : 0; }
		/// <summary>
		/// Every change is written to the file at once, whereas Unity writes on PlayerPrefs.Save or
		/// on quit.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }

		static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		/// <summary>Set by Quit, for the host to read.</summary>
		public static bool hasQuit;

		public static void OpenURL(string url) { Console.WriteLine("open: " + url); }

		public static void Quit()
		{
			hasQuit = true;
			Console.WriteLine("quit");
		}
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
