// Plain stand-in for the Unity engine, not the engine: its player loop (scene loads, frames with their
// coroutines and NavMeshAgent moves, keys pressed by the host) and the static services that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static bool quit;
		static readonly List<Routine> routines = new List<Routine> ();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		static double clock;

		class Routine {
			public IEnumerator steps;
			public double at;
		}

		// A scene load: all objects go, PlayerPrefs stay.
		public static void LoadScene (string name, int index) {
			objects.Clear ();
			routines.Clear ();
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
		}

		// The key is down in the next frame only.
		public static void Press (KeyCode key) {
			pressed.Add (key);
		}

		public static void Step (float seconds) {
			// Time passes only in whole 0.02 s frames with a fixed deltaTime, where Unity's frame
			// time varies.
			for (int n = (int)Math.Round (seconds / 0.02f); n > 0 && !quit; n--) {
				Frame ();
			}
		}

		static void Frame () {
			Time.deltaTime = 0.02f * Time.timeScale;
			clock += Time.deltaTime;
			down = pressed;
			pressed = new HashSet<KeyCode> ();
			foreach (MonoBehaviour behaviour in Live (false)) {
				behaviour.started = true;
				Send (behaviour, "Start", null);
			}
			foreach (MonoBehaviour behaviour in Live (true)) {
				Send (behaviour, "Update", null);
			}
			// Unity calls FixedUpdate before Update, at its own fixed step, and not at all while
			// timeScale is 0. Here it runs once per frame after Update, even at timeScale 0.
			foreach (MonoBehaviour behaviour in Live (true)) {
				Send (behaviour, "FixedUpdate", null);
			}
			// WaitForSeconds counts scaled time, so timeScale 0 holds coroutines.
			foreach (Routine routine in routines.ToList ()) {
				if (clock >= routine.at - 1e-4) {
					Resume (routine);
				}
			}
			foreach (NavMeshAgent agent in objects.Where (o => o.activeSelf).Select (o => o.GetComponent<NavMeshAgent> ()).ToList ()) {
				if (agent && agent.enabled && agent.destination.HasValue) {
					// Agents go in a straight line at full speed, without Unity's path finding or
					// acceleration.
					Move (agent.transform, agent.destination.Value, agent.speed * Time.deltaTime, agent.stoppingDistance);
				}
			}
		}

		static List<MonoBehaviour> Live (bool started) {
			return objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (b => b.enabled && b.started == started).ToList ();
		}

		static void Move (Transform transform, Vector3 to, float step, float stoppingDistance) {
			Vector3 from = transform.position;
			float distance = Vector3.Distance (from, to);
			if (distance > stoppingDistance) {
				float k = Math.Min (step, distance) / distance;
				transform.position = new Vector3 (from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z + (to.z - from.z) * k);
			}
		}

		// A coroutine runs at once up to its first yield.
		internal static void Run (IEnumerator steps) {
			Resume (new Routine { steps = steps });
		}

		static void Resume (Routine routine) {
			routines.Remove (routine);
			if (routine.steps.MoveNext ()) {
				WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
				routine.at = clock + (wait == null ? 0 : wait.seconds);
				routines.Add (routine);
			}
		}

		// Methods are found by name, private ones included; a value is passed as the one argument.
		internal static void Send (Component target, string methodName, object value) {
			MethodInfo method = target.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new[] { value }, null);
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	// Plain: Euler angles in degrees, not a quaternion.
	public struct Quaternion {
		public float x, y, z;

		public Quaternion (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Quaternion (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Quaternion LookRotation (Vector3 forward) {
			double degrees = 180 / Math.PI;
			return new Quaternion ((float)(-Math.Atan2 (forward.y, Math.Sqrt (forward.x * forward.x + forward.z * forward.z)) * degrees), (float)(Math.Atan2 (forward.x, forward.z) * degrees), 0);
		}

		public override string ToString () {
			return new Vector3 (x, y, z).ToString ();
		}
	}

	public static class Mathf {
		public static float Floor (float f) {
			return (float)Math.Floor (f);
		}

		public static int Max (int a, int b) {
			return Math.Max (a, b);
		}

		public static int FloorToInt (float f) {
			return (int)Math.Floor (f);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	// Kept in memory for the run; a missing key gives 0.
	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object> ();

		public static int GetInt (string key) {
			object value;
			return values.TryGetValue (key, out value) && value is int ? (int)value : 0;
		}

		public static float GetFloat (string key) {
			object value;
			return values.TryGetValue (key, out value) && value is float ? (float)value : 0;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}

		public static void DeleteAll () {
			values.Clear ();
		}
	}

	public static class Application {
		public static string loadedLevelName;
		public static int loadedLevel;

		public static void Quit () {
			Console.WriteLine ("quit");
			// Unity's Application.Quit closes the player. Here it prints "quit" and sets the flag
			// that stops Main and Step.
			Engine.quit = true;
		}
	}

	public enum KeyCode {
		Escape
	}

	public static class Input {
		public static bool GetKeyDown (KeyCode key) {
			return Engine.down.Contains (key);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
