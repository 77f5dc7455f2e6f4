// Stand-in for the Unity engine: what the scripts and the example call. Engine is the player's
// part: the scene's objects, scene loads and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	// Held as Euler angles in degrees.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3 (x, y, z) }; }
	}

	public class Transform {
		public Vector3 position;
		public Quaternion rotation;

		public void LookAt (Transform target) {
			double x = target.position.x - position.x, y = target.position.y - position.y, z = target.position.z - position.z;
			float degrees = (float)(180 / Math.PI);
			rotation = Quaternion.Euler (-(float)Math.Atan2 (y, Math.Sqrt (x * x + z * z)) * degrees, (float)Math.Atan2 (x, z) * degrees, 0);
		}
	}

	public class Collider { public bool enabled = true; }
	public class Collision { public GameObject gameObject; }

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.collider; } }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<IEnumerator> routines = new List<IEnumerator> ();

		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) routines.Add (routine);
		}
	}

	public class GameObject {
		public string name;
		public string tag;
		public bool activeSelf = true;
		public Transform transform = new Transform ();
		public Collider collider;
		public List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new() {
			// No Awake is called here, unlike Unity, which calls it at once. The component's Start
			// waits for the next Frame.
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		/// <summary>
		/// Only the flag changes, unlike Unity, which also calls OnEnable or OnDisable on the
		/// object's scripts.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (o => o.activeSelf && o.name == name); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.FirstOrDefault (o => o.activeSelf && o.tag == tag); }

		public void SendMessage (string method, object value = null) {
			bool received = false;
			foreach (Component component in components.ToList ()) received |= Engine.Call (component, method, value);
			if (!received) Debug.Log ("SendMessage " + method + " has no receiver!");
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Prefs live in memory for the process only, unlike Unity, which keeps them between runs.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();
		static object Get (string key) { object value; prefs.TryGetValue (key, out value); return value; }

		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static int GetInt (string key) { return Get (key) as int? ?? 0; }
		public static string GetString (string key) { return Get (key) as string ?? ""; }
		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Application {
		public static int loadedLevel { get { return Array.IndexOf (Engine.scenes, Engine.loaded); } }
		public static void LoadLevel (string name) { Engine.pending = name; }
		public static void LoadLevel (int index) { Engine.pending = Engine.scenes [index]; }
		/// <summary>
		/// This loads at the next frame, like LoadLevel, and returns nothing. Unity instead loads
		/// in the background and returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync (string name) { Engine.pending = name; }
	}

	public static class Engine {
		public const float frameSeconds = 0.02f;
		public static List<GameObject> objects = new List<GameObject> ();
		// Handed in by the start: the scenes in build order and what builds one by name.
		public static string[] scenes;
		public static Action<string> build;
		public static string loaded, pending;

		// A requested scene replaces the current one; then Start where not yet run, Update, coroutines.
		public static void Frame () {
			if (pending != null) {
				objects.Clear ();
				loaded = pending;
				pending = null;
				build (loaded);
			}
			// Each frame lasts a fixed 0.02 seconds times timeScale, unlike Unity, where deltaTime
			// follows real frame time.
			Time.deltaTime = frameSeconds * Time.timeScale;
			MonoBehaviour starting;
			while ((starting = Live ().FirstOrDefault (b => !b.started)) != null) {
				starting.started = true;
				Call (starting, "Start");
			}
			List<MonoBehaviour> live = Live ();
			foreach (MonoBehaviour behaviour in live) Call (behaviour, "Update");
			foreach (MonoBehaviour behaviour in live) {
				foreach (IEnumerator routine in behaviour.routines.ToList ()) {
					WaitForSeconds wait = routine.Current as WaitForSeconds;
					if (wait != null && (wait.seconds -= Time.deltaTime) > 0) continue;
					if (!routine.MoveNext ()) behaviour.routines.Remove (routine);
				}
			}
		}

		static List<MonoBehaviour> Live () {
			return objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		internal static bool Call (object target, string method, object value = null) {
			MethodInfo info = target.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (info == null) return false;
			try {
				info.Invoke (target, info.GetParameters ().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
			return true;
		}
	}
}
