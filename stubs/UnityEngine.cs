// Stand-in for the Unity engine's scripting API: the members that src/ calls, plus Engine, the host's part
// (levels, frames). No rendering, no rigid bodies, no editor: a scene of objects, frames, boxes that collide.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		public static List<GameObject> scene = new List<GameObject>();
		public static List<string> drawn = new List<string>();
		public static int level = -1;
		public static int pending = -1;
		public static bool quit;
		private static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

		public static void Load(int index)
		{
			Engine.pending = -1;
			Engine.scene.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
			Engine.level = index;
			Engine.levels[index]();
		}

		public static void Prefab(GameObject original)
		{
			foreach (GameObject g in original.Tree())
			{
				g.inScene = false;
				Engine.scene.Remove(g);
			}
		}

		public static void Reset()
		{
			Engine.scene.ToList().ForEach(Object.Destroy);
			PlayerPrefs.prefs.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
			Engine.quit = false;
			Input.held = false;
		}

		public static List<T> Live<T>() => Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

		public static bool Send(Component target, string methodName, object value)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new object[] { value }, null);
			return method != null;
		}

		public static void Frame()
		{
			Engine.drawn.Clear();
			// deltaTime is fixed at 0.02 seconds times timeScale here; Unity measures the real
			// frame time.
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Engine.Live<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken))
			{
				b.awoken = true;
				// Awake runs at the next frame here, and only for active objects, not during
				// AddComponent or Instantiate as in Unity.
				Engine.Send(b, "Awake", null);
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b.Running && !b.started))
			{
				b.started = true;
				Engine.Send(b, "Start", null);
			}
			if (Time.timeScale != 0f)
			{
				// FixedUpdate runs exactly once per frame here, and not at all while timeScale is
				// 0; Unity runs it on its own fixed step, zero or more times per frame.
				Engine.Run(behaviours, "FixedUpdate");
				Engine.Collide();
			}
			Engine.Run(behaviours, "Update");
			Engine.Run(behaviours, "LateUpdate");
			Engine.Run(behaviours, "OnGUI");
			Input.keyUp = null;
			if (Engine.pending >= 0)
			{
				Engine.Load(Engine.pending);
			}
		}

		private static void Run(List<MonoBehaviour> behaviours, string methodName)
		{
			foreach (MonoBehaviour b in behaviours.Where(b => b.Running && b.started))
			{
				Engine.Send(b, methodName, null);
			}
		}

		private static void Collide()
		{
			List<BoxCollider> boxes = Engine.Live<BoxCollider>();
			HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					GameObject a = boxes[i].gameObject, b = boxes[j].gameObject;
					Vector3 d = a.transform.position - b.transform.position, s = (a.transform.localScale + b.transform.localScale) * 0.5f;
					if (a.inScene && b.inScene && a.activeInHierarchy && b.activeInHierarchy && Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z && now.Add((a, b)) && !Engine.touching.Contains((a, b)))
					{
						// Any two overlapping box colliders get OnCollisionEnter here with no
						// Rigidbody needed, unlike Unity, which sends collision messages only when
						// a Rigidbody is involved.
						Engine.Hit(a, b);
						Engine.Hit(b, a);
					}
				}
			}
			Engine.touching = now;
		}

		private static void Hit(GameObject target, GameObject other)
		{
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().Where(b => b.Running).ToList())
			{
				Engine.Send(b, "OnCollisionEnter", new Collision { transform = other.transform });
			}
		}
	}

	public class Object
	{
		internal GameObject Owner => this as GameObject ?? ((Component)this).gameObject;

		public static bool operator ==(Object a, Object b) => (a is null || a.Owner.destroyed) && (b is null || b.Owner.destroyed) || ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original)
		{
			GameObject source = original.Owner;
			GameObject copy = Object.Clone(source, null);
			copy.name += "(Clone)";
			// The copy is always made active here; a Unity copy keeps the original's active state.
			copy.activeSelf = true;
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Object.Instantiate(original);
			copy.Owner.transform.position = position;
			return copy;
		}

		private static GameObject Clone(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.components = source.components.Select(c => c.Copy(copy)).ToList();
			copy.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.awoken = b.started = false);
			copy.transform.children = new List<Transform>();
			copy.transform.up = parent;
			parent?.children.Add(copy.transform);
			source.transform.children.ForEach(c => Object.Clone(c.gameObject, copy.transform));
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Destruction is immediate here, while Unity defers it to the end of the frame; a
			// component passed in is ignored, whereas Unity removes it.
			foreach (GameObject g in (obj as GameObject)?.Tree() ?? new GameObject[0])
			{
				g.destroyed = true;
				g.inScene = false;
				Engine.scene.Remove(g);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			foreach (GameObject g in ((GameObject)target).Tree())
			{
				g.kept = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool inScene = true;
		internal bool destroyed;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			this.AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public GameObject gameObject => this;

		public Transform transform => (Transform)this.components[0];
		public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

		internal IEnumerable<GameObject> Tree() => this.transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			this.components.Add(component);
			return component;
		}

		public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) => this.activeSelf = value;

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour b in this.components.OfType<MonoBehaviour>().ToList())
			{
				received |= Engine.Send(b, methodName, value);
			}
			if (!received)
			{
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => this.gameObject.transform;
		public string name => this.gameObject.name;
		public string tag => this.gameObject.tag;
		public Camera camera => this.GetComponent<Camera>();
		public AudioSource audio => this.GetComponent<AudioSource>();

		public T GetComponent<T>() => this.gameObject.GetComponent<T>();

		internal Component Copy(GameObject owner)
		{
			Component copy = (Component)this.MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		internal Vector3 local;
		internal Transform up;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => this.up;
			set
			{
				Vector3 p = this.position;
				this.up = value;
				value.children.Add(this);
				this.position = p;
			}
		}

		public Vector3 position
		{
			// The world position is the parent's plus the local offset, ignoring parent rotation
			// and scale, unlike Unity.
			get => this.up == null ? this.local : this.up.position + this.local;
			set => this.local = this.up == null ? value : value - this.up.position;
		}

		public void Translate(Vector3 translation) => this.position += translation;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool Running => this.enabled && this.gameObject.inScene && this.gameObject.activeInHierarchy;

		public static void print(object message) => Console.WriteLine(message);
	}

	public class BoxCollider : Component
	{
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play() => this.isPlaying = true;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		private float Scale => this.rect.height * Screen.height / 2f / this.orthographicSize;
		private Vector3 Center => new Vector3((this.rect.x + this.rect.width / 2f) * Screen.width, (this.rect.y + this.rect.height / 2f) * Screen.height, 0f);

		public Vector3 WorldToScreenPoint(Vector3 position) => this.Center + (position - this.transform.position) * this.Scale;

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = this.transform.position + (position - this.Center) * (1f / this.Scale);
			return new Ray(new Vector3(p.x, p.y, this.transform.position.z), new Vector3(0f, 0f, 1f));
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = default;
			float nearest = float.MaxValue;
			foreach (BoxCollider box in Engine.Live<BoxCollider>())
			{
				float near = 0f, far = float.MaxValue;
				for (int k = 0; k < 3; k++)
				{
					float o = ray.origin[k], d = ray.direction[k], low = box.transform.position[k] - box.transform.localScale[k] / 2f, high = low + box.transform.localScale[k];
					if (d == 0f)
					{
						far = o < low || o > high ? -1f : far;
					}
					else
					{
						near = Math.Max(near, Math.Min((low - o) / d, (high - o) / d));
						far = Math.Min(far, Math.Max((low - o) / d, (high - o) / d));
					}
				}
				if (near <= far && near < nearest)
				{
					nearest = near;
					hit.transform = box.transform;
					hit.point = ray.origin + ray.direction * near;
				}
			}
			return hit.transform != null;
		}
	}

	public record struct Vector3(float x, float y, float z)
	{
		public float this[int i] => i == 0 ? this.x : i == 1 ? this.y : this.z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1f;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public void Normalize()
		{
			float length = MathF.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);
			this = length > 1E-05f ? this * (1f / length) : default;
		}

		public override string ToString() => $"({this.x:0.00}, {this.y:0.00}, {this.z:0.00})";
	}

	public struct Quaternion
	{
		public static Quaternion identity => default;
	}

	public record struct Rect(float x, float y, float width, float height);

	public record struct Ray(Vector3 origin, Vector3 direction);

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public class Collision
	{
		public Transform transform;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 800 by 480 here; Unity reports the real display.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public static class Input
	{
		public static bool held;
		public static KeyCode? keyUp;
		public static Vector3 mousePosition;
		public static bool GetKeyUp(KeyCode key) => Input.keyUp == key;
		public static bool GetMouseButton(int button) => button == 0 && Input.held;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.prefs.TryGetValue(key, out object v) ? (int)v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => PlayerPrefs.prefs.TryGetValue(key, out object v) ? (float)v : defaultValue;
		public static void SetInt(string key, int value) => PlayerPrefs.prefs[key] = value;
		public static void SetFloat(string key, float value) => PlayerPrefs.prefs[key] = value;
	}

	public static class Random
	{
		private static System.Random random = new System.Random();
		public static int Range(int min, int max) => Random.random.Next(min, max);
		public static float RandomRange(float min, float max) => min + (float)Random.random.NextDouble() * (max - min);
	}

	public static class Application
	{
		public static void LoadLevel(int index) => Engine.pending = index;
		public static void Quit() => Engine.quit = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class GUISkin
	{
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static void Label(Rect position, string text) => Engine.drawn.Add(text);
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
