// Stand-in for the Unity engine: objects, components, transforms, coroutines and a frame loop
// that the host calls. There is no renderer and no sound; the camera maps one screen pixel to one
// world unit. Only the members that the game's code uses are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Unity's rules: a destroyed object equals null, and an object converts to bool.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		internal virtual void Kill() => destroyed = true;

		// Destroy takes effect at the end of the frame.
		public static void Destroy(Object o) => EngineLoop.pending.Add(o);
		public static void DontDestroyOnLoad(Object o) { } // the host loads one scene only

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			EngineLoop.Live().SelectMany(g => g.components).OfType<T>().ToArray();

		/// <summary>
		/// The clone gets new objects and components, its own lists and events, and references
		/// into the original's hierarchy pointed at their copies.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = original.Copy(map);
			copy.name = original.name + "(Clone)";
			// Every instance field is copied here, private and non-serialized ones too, and an
			// array field keeps the original's array. Unity copies serialized fields only.
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
			copy.transform.parent = parent;
			EngineLoop.Wake();
			return copy;
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o && map.TryGetValue(o, out Object m)) return m;
			if (v is UnityEvent) return new UnityEvent();
			if (!(v is IList l) || v is Array) return v;
			var n = (IList)Activator.CreateInstance(v.GetType());
			foreach (object e in l) n.Add(Map(e, map));
			return n;
		}
	}

	public class GameObject : Object
	{
		public bool activeSelf = true;
		public bool isPrefab; // set by the host: a prefab is not part of the scene
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new RectTransform { gameObject = this }; // every transform is a RectTransform here
			components.Add(transform);
			EngineLoop.all.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

		// Behaviours that change state get OnDisable or OnEnable; ones not yet awake get Awake first.
		public void SetActive(bool value)
		{
			List<GameObject> was = Tree().Where(g => g.activeInHierarchy).ToList();
			activeSelf = value;
			List<GameObject> now = Tree().Where(g => g.activeInHierarchy).ToList();
			foreach (MonoBehaviour b in was.Except(now).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awake)) b.Send("OnDisable");
			foreach (MonoBehaviour b in now.Except(was).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awake)) b.Send("OnEnable");
			EngineLoop.Wake();
		}
		IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() where T : class =>
			GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			// Unity runs the new component's Awake and OnEnable inside AddComponent. Here nothing
			// wakes before EngineLoop.Load, and after it this wakes every not-yet-awake behaviour
			// on live objects, not only the new one.
			EngineLoop.Wake();
			return c;
		}

		/// <summary>
		/// Only an exact whole name matches here, while Unity's GameObject.Find also takes a
		/// hierarchy path with slashes.
		/// </summary>
		public static GameObject Find(string name) => EngineLoop.Live().FirstOrDefault(g => g.name == name);

		internal GameObject Copy(Dictionary<Object, Object> map)
		{
			var g = new GameObject(name) { activeSelf = activeSelf };
			map[this] = g;
			map[transform] = g.transform;
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			((RectTransform)g.transform).rect = ((RectTransform)transform).rect;
			foreach (Component c in components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(map).transform.parent = g.transform;
			return g;
		}

		internal override void Kill()
		{
			if (destroyed) return;
			foreach (Component c in components.ToList()) c.Kill();
			foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
			transform.parent = null;
			EngineLoop.all.Remove(this);
			base.Kill();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component
	{
		Transform parentOf;
		public List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentOf; }
			set
			{
				parentOf?.children.Remove(this);
				parentOf = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Only offsets add up here, so a parent's rotation and scale are ignored, whereas
			// Unity's position goes through the parent's full transform.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect;
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;
		List<IEnumerator> routines = new List<IEnumerator>();

		// A coroutine runs to its first yield at once, then on at the end of each frame.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Every yield resumes at the next end of frame, whatever is yielded. In Unity, null
			// resumes after the next Update, WaitForEndOfFrame at the frame's end, and a nested
			// coroutine only when it ends.
			if (routine.MoveNext()) routines.Add(routine);
			return new Coroutine();
		}
		public void StopAllCoroutines() => routines.Clear();

		internal void EndOfFrame()
		{
			foreach (IEnumerator r in routines.ToList())
				if (routines.Contains(r) && !Call(() => r.MoveNext()))
					routines.Remove(r);
		}

		internal void Send(string message)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) Call(() => m.Invoke(this, null) == null);
		}

		// Like Unity, an exception in a script is logged and the frame goes on.
		static bool Call(Func<bool> f)
		{
			try { return f(); }
			catch (Exception e)
			{
				Debug.LogError((e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
				return false;
			}
		}

		internal override void Kill()
		{
			// Unity also sends OnDestroy to a destroyed behaviour, but this stub sends OnDisable
			// only.
			if (awake && !destroyed) Send("OnDisable");
			base.Kill();
		}
	}

	public class Coroutine { }
	public class WaitForEndOfFrame { }

	/// <summary>The frame loop: the host builds the scene, calls Load, then Frame for each frame.</summary>
	public static class EngineLoop
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Object> pending = new List<Object>();
		static bool loaded;

		internal static IEnumerable<GameObject> Live() => all.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
		static IEnumerable<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awake && !b.destroyed).ToList();

		/// <summary>Awake for each behaviour of an active object that has not had it yet.</summary>
		internal static void Wake()
		{
			if (!loaded) return;
			foreach (MonoBehaviour b in Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
			{
				b.awake = true;
				b.Send("Awake");
				b.Send("OnEnable");
			}
		}

		public static void Load()
		{
			loaded = true;
			Wake();
		}

		public static void Frame()
		{
			// Each frame adds a fixed 0.02 and runs FixedUpdate exactly once, unlike Unity, which
			// follows real time and may run FixedUpdate zero or several times a frame.
			Time.time += 0.02f;
			foreach (string message in new[] { "FixedUpdate", "Update" })
			{
				foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
				{
					b.started = true;
					b.Send("Start");
				}
				foreach (MonoBehaviour b in Behaviours()) b.Send(message);
			}
			foreach (Object o in pending.ToList()) o?.Kill();
			pending.Clear();
			foreach (MonoBehaviour b in Behaviours()) b.EndOfFrame();
		}

		/// <summary>Destroys every object at once, prefabs too, as a fresh start would.</summary>
		public static void Unload()
		{
			foreach (GameObject g in all.ToList()) g.Kill();
			pending.Clear();
			loaded = false;
			Time.time = 0;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
		public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Sprite : Object { }
	public class Material : Object { }
	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>Loads a text file from the Resources folder beside the program.</summary>
	public static class Resources
	{
		/// <summary>
		/// A missing file throws here, and any T but TextAsset gives null, whereas Unity's
		/// Resources.Load returns null for a missing asset.
		/// </summary>
		public static T Load<T>(string path) where T : Object =>
			new TextAsset { name = path, text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")) } as T;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { } // nothing is rendered: the capture stays blank
		public void Apply() { }
		public byte[] EncodeToPNG() => BigGustave.PngBuilder.Create(width, height, true).Save(null);
	}

	public class Camera : Component
	{
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public class LineRenderer : Component
	{
		public Material material;
		List<Vector3> points = new List<Vector3>();

		public int positionCount
		{
			get { return points.Count; }
			set { points = Enumerable.Range(0, value).Select(i => i < points.Count ? points[i] : new Vector3()).ToList(); }
		}
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public int GetPositions(Vector3[] positions)
		{
			points.CopyTo(0, positions, 0, Math.Min(points.Count, positions.Length));
			return points.Count;
		}
	}

	/// <summary>Logs the clip it plays.</summary>
	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip.name);
	}

	// Set by the host.
	public static class Input
	{
		public static Vector3 mousePosition, acceleration;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width = 480, height = 800;
	}

	public static class Time
	{
		public static float time;
	}

	public static class Application
	{
		public static string productName = "game";
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistent");
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("error: " + message);
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		List<Action> calls = new List<Action>();
		public void AddListener(Action call) => calls.Add(call);
		public void Invoke()
		{
			foreach (Action call in calls.ToList()) call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Text : Component { }
}

namespace UnityEngine.Rendering
{
	public class SortingGroup : Component
	{
		public int sortingOrder;
	}
}
