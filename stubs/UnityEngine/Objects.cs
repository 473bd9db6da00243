// Plain stand-in for the Unity engine, not the engine: the scene objects, components and behaviours that the
// game's scripts, the example and the tests call, kept in memory. Engine.cs runs their frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		public static implicit operator bool (Object o) {
			return o != null;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject (original.name);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag;
		public Transform transform;
		public bool activeSelf = true;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GUIText guiText {
			get { return GetComponent<GUIText> (); }
		}

		public T AddComponent<T> () where T : Component, new() {
			return (T)Add (new T ());
		}

		public Component AddComponent (string className) {
			Type type = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (className)).First (t => t != null);
			return Add ((Component)Activator.CreateInstance (type));
		}

		Component Add (Component component) {
			component.gameObject = this;
			components.Add (component);
			Engine.Send (component, "Awake", null);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		// These scenes have no child objects, so this acts as SetActive.
		public void SetActiveRecursively (bool value) {
			SetActive (value);
		}

		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				Engine.Send (behaviour, methodName, value);
			}
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.activeSelf && o.name == name);
		}

		public static GameObject FindWithTag (string tag) {
			return Engine.objects.FirstOrDefault (o => o.activeSelf && o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.Run (routine);
		}
	}

	// Rotations are kept plain, as Euler angles in degrees.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;

		public void LookAt (Vector3 target) {
			rotation = Quaternion.LookRotation (target - position);
		}

		public void Rotate (float x, float y, float z) {
			rotation = new Quaternion (rotation.x + x, rotation.y + y, rotation.z + z);
		}
	}

	public class Camera : Behaviour {
	}

	public class AudioClip : Object {
	}

	// What a device would play is printed: the clip's name.
	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) {
			PlayClipAtPoint (clip, transform.position);
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Console.WriteLine ("sound: " + clip.name);
		}
	}

	public class Animation : Behaviour {
		public string playing;

		public void CrossFade (string animation) {
			playing = animation;
		}
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class GUITexture : Behaviour {
	}

	// Engine.cs moves each enabled agent toward its destination at its speed.
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, stoppingDistance;
		internal Vector3? destination;

		public bool SetDestination (Vector3 target) {
			destination = target;
			return true;
		}
	}

	// Stand-in for the ad plugin com.example.googleplayplugin.playads, an ad service that is not rebuilt: it
	// calls no outside service, and prints each interstitial requested and shown.
	public class AndroidJavaObject {
		string unit;
		bool loaded;

		public AndroidJavaObject (string className) {
		}

		public void Call (string methodName, params object[] args) {
			if (methodName == "playintads") {
				unit = (string)args[0];
				loaded = true;
				Console.WriteLine ("ad requested: " + unit);
			} else if (methodName == "displayInterstitial" && loaded) {
				loaded = false;
				Console.WriteLine ("ad shown: " + unit);
			}
		}

		public T Call<T> (string methodName, params object[] args) {
			return (T)(object)(methodName == "isInterstitialLoaded" && loaded);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Slider : Behaviour {
		public float value, maxValue;
	}
}
