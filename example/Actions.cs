// The example's start: it loads MainMenu as Unity loads the first scene, then reads a player's typed actions,
// one a line, until its input ends or the game quits. shared/jobs.md lists the actions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Actions {
	/// <summary>
	/// The loop ends when input runs out or when Application.Quit sets Engine.quit, checked before
	/// each line is read.
	/// </summary>
	static void Main () {
		Scenes.Load ("MainMenu", -1);
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Do (line);
		}
	}

	/// <summary>
	/// Runs of spaces split as one, so a blank line gives no words and does nothing. Other
	/// exceptions, such as those thrown inside the game's scripts, are not caught and leave the
	/// loop.
	/// </summary>
	public static void Do (string line) {
		string[] a = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (a.Length == 0 ? "" : a[0]) {
			case "":
				break;
			case "scene":
				// "scene GamePlay 3" loads GamePlay at level 3; with no third word -1 is passed
				// and the stored level stays.
				Scenes.Load (a[1], a.Length > 2 ? int.Parse (a[2]) : -1);
				break;
			case "wait":
				// The engine runs this as whole frames of 0.02 s, so "wait 1" is 50 frames.
				Engine.Step (Number (a[1]));
				break;
			case "key":
				// An unknown key name makes Enum.Parse throw ArgumentException, which is caught
				// below.
				Engine.Press (Enum.Parse<KeyCode> (a[1]));
				break;
			case "move":
				Find ("Player").transform.position = new Vector3 (Number (a[1]), Number (a[2]), Number (a[3]));
				break;
			case "shoot":
				// Every behaviour on the object that has an ApplyDamage method gets the number as
				// its one argument.
				Find (a[1]).SendMessage ("ApplyDamage", Number (a[2]));
				break;
			case "kill":
				Find ("Timer").GetComponent<Timer> ().cur_target++;
				break;
			case "attack":
				// Find is called only for its throw, so "attack" outside a scene with a Timer
				// reports the missing object and leaves the flag untouched.
				Find ("Timer");
				Timer.is_Timeup = true;
				break;
			case "click":
				Find ("Game Manager").SendMessage ("Click");
				break;
			case "open":
			case "close":
				// Find also sees inactive objects, so "open" can show a hidden panel.
				Find (a[1]).SetActive (a[0] == "open");
				break;
			case "show":
				Show ();
				break;
			default:
				throw new FormatException ();
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is KeyNotFoundException) {
			// A missing object or scene prints the exception's own message. A missing argument,
			// bad number, unknown key or unknown word prints the whole line.
			Console.WriteLine (e is KeyNotFoundException ? e.Message : "can't read: " + line);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.02" parse the same on any machine locale.
	/// </summary>
	static float Number (string s) {
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	// Hidden objects are found too, so that a button can show them.
	static GameObject Find (string name) {
		// Unlike GameObject.Find, this ignores activeSelf. Among objects with the same name, the
		// first one created wins.
		GameObject o = Engine.objects.FirstOrDefault (x => x.name == name);
		if (!o) {
			throw new KeyNotFoundException ("no " + name + " in " + Application.loadedLevelName);
		}
		return o;
	}

	/// <summary>
	/// Prints one line per active object, in creation order: its name, then only the parts that
	/// apply to it, then every PlayerPrefs entry.
	/// </summary>
	static void Show () {
		foreach (GameObject o in Engine.objects.Where (x => x.activeSelf)) {
			List<string> parts = new List<string> { o.name };
			Text text = o.GetComponent<Text> ();
			if (o.guiText || text) {
				// When the object has both, the GUIText text is shown.
				parts.Add ("\"" + (o.guiText ? o.guiText.text : text.text) + "\"");
			}
			Slider slider = o.GetComponent<Slider> ();
			if (slider) {
				// "0.##" trims trailing zeros, so 183.456 prints as 183.46 and 200 as 200.
				parts.Add ("slider " + slider.value.ToString ("0.##") + " of " + slider.maxValue);
			}
			EnemyAI zombie = o.GetComponent<EnemyAI> ();
			if (zombie) {
				parts.Add ("hp " + zombie.hp + " " + o.GetComponent<Animation> ().playing);
			}
			if (zombie || o.name == "Player") {
				parts.Add ("at " + o.transform.position + " turned " + o.transform.rotation);
			}
			Manager manager = o.GetComponent<Manager> ();
			if (manager) {
				parts.Add ("playerHealth " + manager.playerHealth.ToString ("0.##"));
			}
			GUITexture texture = o.GetComponent<GUITexture> ();
			if (texture) {
				parts.Add (texture.enabled ? "shown" : "hidden");
			}
			AudioSource audio = o.GetComponent<AudioSource> ();
			if (audio) {
				parts.Add (audio.enabled ? "audio on" : "audio off");
			}
			Console.WriteLine (string.Join (" ", parts));
		}
		// PlayerPrefs is a SortedDictionary, so the entries print in key order.
		Console.WriteLine ("PlayerPrefs: " + string.Join (" ", PlayerPrefs.values.Select (p => p.Key + "=" + p.Value)));
	}
}
