// Stand-in for the Unity engine (the host, which doesn't run here): only the members that src/,
// the example and the tests call, and the player loop that runs the scripts. No rendering, and no
// physics beyond the ray test against box colliders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Checks only for a null reference; Unity's operator also gives false for a destroyed
		/// object.
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }

		// Clones a GameObject and its components; the clone starts its behaviours afresh.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject from = (GameObject)original;
			GameObject to = new GameObject(from.name + "(Clone)");
			to.tag = from.tag;
			to.transform.position = position;
			foreach (Component c in from.components.Where(c => !(c is Transform))) {
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = to;
				MonoBehaviour behaviour = copy as MonoBehaviour;
				if (behaviour != null) {
					behaviour.started = false;
					behaviour.routines = new Dictionary<IEnumerator, float>();
				}
				to.components.Add(copy);
			}
			return to;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();

		public void StartCoroutine(IEnumerator routine) { Step(routine); }

		// Runs the routine to its next yield; a WaitForSeconds resumes it after that much scaled time.
		void Step(IEnumerator routine) {
			routines.Remove(routine);
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				// Any yield other than WaitForSeconds is due at once, so a routine started in
				// Start or Update runs on in the same frame's coroutine pass; Unity resumes it in
				// the next frame.
				routines[routine] = Time.time + (wait == null ? 0 : wait.seconds);
			}
		}

		internal void Resume() {
			foreach (IEnumerator routine in routines.Where(r => r.Value <= Time.time).Select(r => r.Key).ToList()) {
				Step(routine);
			}
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool turnedOn = value && !activeSelf;
			activeSelf = value;
			// Only this object's own behaviours get OnEnable, disabled ones included, and turning
			// the object off sends no OnDisable. Unity also reaches active children, skips
			// disabled behaviours and sends OnDisable.
			if (turnedOn && activeInHierarchy) {
				foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
					PlayerLoop.Send(behaviour, "OnEnable");
				}
			}
		}

		/// <summary>
		/// No Awake or OnEnable is sent here, while Unity sends both at once on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return default(T);
		}

		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }

		public static GameObject Find(string name) { return scene.Find(o => o.name == name && o.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag(string tag) { return scene.Find(o => o.tag == tag && o.activeInHierarchy); }
	}

	public class Transform : Component {
		private Transform parentTransform;
		private List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent {
			get { return parentTransform; }
			// Unity keeps the world position when reparenting and accepts null to unparent; this
			// setter keeps localPosition and needs a parent.
			set { parentTransform = value; value.children.Add(this); }
		}

		public Vector3 position {
			// Only the parent's position is added, and its scale and rotation are ignored, though
			// Unity applies both.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// Finds a direct child by name, active or not.
		public Transform FindChild(string name) { return children.Find(c => c.name == name); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		public Rect rect, textureRect;
	}

	public class Material : Object {
		public Color color;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	// Screen pixels stand 1:1 for world x and y.
	public class Camera : Behaviour {
		public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position }; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class Collider : Component { }

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics {
		// Hits the first active box collider under the ray's x and y, its size times the object's scale.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			// The distance and the ray's direction are ignored, and the first object in scene
			// order wins, where Unity returns the nearest hit along the ray.
			foreach (GameObject o in GameObject.scene.Where(o => o.activeInHierarchy)) {
				BoxCollider box = o.GetComponent<BoxCollider>();
				Vector3 at = o.transform.position, scale = o.transform.localScale;
				if (box && Math.Abs(ray.origin.x - at.x) * 2 <= Math.Abs(box.size.x * scale.x)
					&& Math.Abs(ray.origin.y - at.y) * 2 <= Math.Abs(box.size.y * scale.y)) {
					hit.collider = box;
					return true;
				}
			}
			return false;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Component {
		public AudioClip clip;
	}

	public class AudioClip : Object { }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Escape }

	// Fed by the host: what is held now; a press or release is the change from one frame to the next.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static List<KeyCode> keysHeld = new List<KeyCode>();
		public static Touch[] touches = new Touch[0];
		private static bool mouseNow, mouseBefore;
		private static List<KeyCode> keysNow = new List<KeyCode>(), keysBefore = new List<KeyCode>();

		internal static void NextFrame() {
			mouseBefore = mouseNow;
			mouseNow = mouseHeld;
			keysBefore = keysNow;
			keysNow = keysHeld.ToList();
		}

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseNow; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseNow && !mouseBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseNow && mouseBefore; }
		public static bool GetKeyUp(KeyCode key) { return keysBefore.Contains(key) && !keysNow.Contains(key); }
	}

	public static class Screen {
		public static int width = 960;
		public static int height = 640;
	}

	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		// The scenes of the build, by index, and the host's builder that makes the named one.
		public static string[] levels = new string[0];
		public static Action<string> builder;
		public static int loadedLevel;
		internal static int? pendingLevel;

		public static string loadedLevelName { get { return levels[loadedLevel]; } }
		public static void LoadLevel(string name) { pendingLevel = Array.IndexOf(levels, name); }
		public static void LoadLevel(int index) { pendingLevel = index; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
	}

	public static class Debug {
		/// <summary>
		/// Writes to the console, which Fresh.Printed captures; Unity writes to its own log.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Ints kept in memory; Save writes them to a file in the working folder, read back at the first use.
	public static class PlayerPrefs {
		private const string FileName = "playerprefs.txt";
		private static Dictionary<string, int> prefs;

		private static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, int>();
					if (System.IO.File.Exists(FileName)) {
						foreach (string[] pair in System.IO.File.ReadAllLines(FileName).Select(l => l.Split('='))) {
							prefs[pair[0]] = int.Parse(pair[1]);
						}
					}
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { int value; return Prefs.TryGetValue(key, out value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		/// <summary>
		/// Nothing is written unless Save is called; Unity also saves prefs on quit.
		/// </summary>
		public static void Save() { System.IO.File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value)); }
		public static void DeleteAll() { prefs = new Dictionary<string, int>(); }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// The host calls Frame once a frame: Start once before the first Update, Update for behaviours
	// active in the hierarchy, coroutines, then a pending LoadLevel drops the scene and has the
	// host's builder make the level again.
	public static class PlayerLoop {
		public static void Frame(float seconds) {
			Input.NextFrame();
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = GameObject.scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) {
				if (Running(b)) {
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours) {
				if (b.started && Running(b)) Send(b, "Update");
			}
			foreach (MonoBehaviour b in behaviours) {
				if (Running(b)) b.Resume();
			}
			if (Application.pendingLevel != null) {
				Application.loadedLevel = Application.pendingLevel.Value;
				Application.pendingLevel = null;
				// The old objects get no OnDisable or OnDestroy, which Unity sends when a level
				// unloads them.
				GameObject.scene.Clear();
				Application.builder(Application.loadedLevelName);
			}
		}

		static bool Running(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Send(MonoBehaviour b, string message) {
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(b, null);
		}
	}
}
