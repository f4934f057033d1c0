// Plain stand-in of the Unity engine: the members the scripts call, and the host part (Engine.Frame) that runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object obj) {
			return obj != null && !obj.destroyed;
		}

		/// <summary>
		/// Unity clones the original's components, children and active state; this makes an empty,
		/// active object that gets only the name and the placement.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var clone = new GameObject (original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		/// <summary>
		/// Unity also destroys the object's children; this marks and removes only obj.
		/// </summary>
		public static void Destroy (GameObject obj, float t) {
			Engine.Later (obj, t, () => {
				obj.destroyed = true;
				Engine.scene.Remove (obj);
			});
		}
	}

	// Host: the scene's objects, the frame, the timed calls.
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<MonoBehaviour> fresh = new List<MonoBehaviour> ();
		static List<(GameObject owner, float due, Action call, object key)> timers = new List<(GameObject, float, Action, object)> ();
		static float now;

		// Runs one frame of that length; click is the GUI click point of this frame, if any.
		public static void Frame (float seconds, Vector3? click = null) {
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			// Unity runs Awake as soon as a component is added to an active object; here Awake and
			// Start wait for the next frame.
			var born = fresh.Where (b => b.gameObject).ToList ();
			fresh.Clear ();
			foreach (var b in born) Call (b, "Awake");
			foreach (var b in born) Call (b, "Start");
			var live = scene.SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => !fresh.Contains (b)).ToList ();
			GUI.click = click;
			// Unity runs FixedUpdate once per 0.02 s fixed step and OnGUI once per GUI event, so
			// zero or several times a frame; here each runs once a frame.
			foreach (var message in new[] { "Update", "FixedUpdate", "OnGUI" })
				foreach (var b in live)
					if (b.gameObject && b.gameObject.active && b.enabled) Call (b, message);
			GUI.click = null;
			var due = timers.FindAll (t => t.due <= now);
			timers = timers.FindAll (t => t.due > now);
			foreach (var t in due)
				if (t.owner) t.call ();
		}

		internal static void Later (GameObject owner, float seconds, Action call, object key = null) {
			timers.Add ((owner, now + seconds, call, key));
		}

		internal static bool Pending (object key) {
			return timers.Exists (t => t.owner && Equals (t.key, key));
		}

		internal static void Call (MonoBehaviour b, string method, object value = null) {
			var m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (b, m.GetParameters ().Length == 0 ? null : new[] { value });
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public void SetActive (bool value) {
			active = value;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this, name = name };
			// A RectTransform takes the place of the Transform.
			if (c is Transform t) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (c);
			if (c is MonoBehaviour b) Engine.fresh.Add (b);
			return c;
		}

		public static GameObject Find (string name) {
			return Engine.scene.FirstOrDefault (g => g.name == name && g.active);
		}

		public void SendMessage (string methodName, object value) {
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Call (b, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) {
			Engine.Later (gameObject, time, () => Engine.Call (this, methodName), (this, methodName));
		}

		public bool IsInvoking (string methodName) {
			return Engine.Pending ((this, methodName));
		}

		public static void print (object message) {
			Console.WriteLine (message);
		}
	}

	public class Transform : Component {
		/// <summary>
		/// Kept in world space, so moving a parent leaves its children where they are, unlike
		/// Unity; localPosition also ignores the parent's scale.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Transform parent;

		public Transform root { get { return parent == null ? this : parent.root; } }
		public Vector3 forward { get { return TransformDirection (new Vector3 (0, 0, 1)); } }

		public Vector3 localPosition {
			get { return parent == null ? position : Vector3.Of (N.Vector3.Transform ((position - parent.position).v, N.Quaternion.Inverse (parent.rotation.q))); }
			set { position = parent == null ? value : parent.position + parent.TransformDirection (value); }
		}

		// Degrees, applied z, then x, then y.
		public Vector3 eulerAngles {
			get {
				Vector3 f = forward, r = TransformDirection (new Vector3 (1, 0, 0)), u = TransformDirection (Vector3.up);
				return new Vector3 (Degrees (Math.Asin (Math.Clamp (-f.y, -1, 1))), Degrees (Math.Atan2 (f.x, f.z)), Degrees (Math.Atan2 (r.y, u.y)));
			}
			set { rotation = Quaternion.Euler (value.x, value.y, value.z); }
		}

		static float Degrees (double radians) {
			return (float)((radians * 180 / Math.PI + 360) % 360);
		}

		public Vector3 TransformDirection (Vector3 direction) {
			return Vector3.Of (N.Vector3.Transform (direction.v, rotation.q));
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) {
			rotation.q = N.Quaternion.Normalize (rotation.q * Quaternion.Euler (xAngle, yAngle, zAngle).q);
		}

		public void Rotate (Vector3 eulers) {
			Rotate (eulers.x, eulers.y, eulers.z);
		}
	}

	public class RectTransform : Transform {
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		internal N.Vector3 v { get { return new N.Vector3 (x, y, z); } }

		internal static Vector3 Of (N.Vector3 v) {
			return new Vector3 (v.X, v.Y, v.Z);
		}

		public static Vector3 operator * (Vector3 a, float d) { return Of (a.v * d); }
		public static Vector3 operator - (Vector3 a) { return Of (-a.v); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return Of (a.v + b.v); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return Of (a.v - b.v); }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			var toTarget = target.v - current.v;
			var distance = toTarget.Length ();
			return distance <= maxDistanceDelta ? target : Of (current.v + toTarget / distance * maxDistanceDelta);
		}

		public override string ToString () {
			return "(" + x.ToString ("F1") + ", " + y.ToString ("F1") + ", " + z.ToString ("F1") + ")";
		}
	}

	public struct Quaternion {
		internal N.Quaternion q;

		public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll (y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180) };
		}
	}

	public struct Color {
		public float r, g, b;

		public Color (float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		/// <summary>
		/// Set by Play and never cleared; in Unity it turns false when the clip ends or is stopped.
		/// </summary>
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
		}
	}

	public class Animator : Behaviour {
		Dictionary<int, object> parameters = new Dictionary<int, object> ();

		public static int StringToHash (string name) {
			return name.GetHashCode ();
		}

		public void SetFloat (int id, float value, float dampTime, float deltaTime) {
			parameters[id] = value;
		}

		public void SetBool (int id, bool value) {
			parameters[id] = value;
		}
	}

	public class Collider : Component {
	}

	public class CharacterController : Collider {
		public void Move (Vector3 motion) {
			transform.position += motion;
		}
	}

	public class Rigidbody : Component {
		// Mass 1; a force acts for the fixed step of 0.02 s.
		public Vector3 velocity;

		/// <summary>
		/// No gravity and no motion: the velocity changes at once, but the position never follows
		/// it, unlike a Unity body.
		/// </summary>
		public void AddForce (Vector3 force) {
			velocity += force * 0.02f;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int> ();

		public static void SetInt (string key, int value) { values[key] = value; }
		public static int GetInt (string key) { return values.GetValueOrDefault (key); }
		public static bool HasKey (string key) { return values.ContainsKey (key); }
	}

	public static class Screen {
		public static int width = 1280;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Application {
		public static void Quit () {
			Console.WriteLine ("Application: the game quits");
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("Application: opens " + url);
		}
	}

	public static class GUI {
		public static Color color;
		internal static Vector3? click;

		public static bool Button (Rect position, string text) {
			var hit = click is Vector3 c && c.x >= position.x && c.x < position.x + position.width && c.y >= position.y && c.y < position.y + position.height;
			if (hit) Console.WriteLine ("GUI: button " + text + " clicked");
			return hit;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		// Host: builds the objects of the scene being loaded.
		public static Action<string> build;
		static string active = "";

		public static Scene GetActiveScene () {
			return new Scene { name = active };
		}

		public static void LoadScene (string sceneName) {
			// Unity's LoadScene completes in the next frame; here the old scene is gone and the
			// new one built before the call returns.
			foreach (var g in Engine.scene) g.destroyed = true;
			Engine.scene.Clear ();
			active = sceneName;
			build (sceneName);
		}
	}
}

namespace UnityEngine.UI {
}
