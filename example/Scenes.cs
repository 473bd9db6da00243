// The example does the Unity host's part: it builds each scene's objects in code, with the components,
// names, tags and fields that the scenes' inspectors would set, on the engine stand-in in stubs/UnityEngine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// A scene's position here becomes Application.loadedLevel. Load maps 0 to MainMenu, 1 to
	/// GamePlay and every other index to Hunting.
	/// </summary>
	static readonly string[] names = { "MainMenu", "GamePlay", "Hunting" };

	// level: PlayerPrefs LevelNumber for GamePlay, MapView.cur_level for Hunting; below 0 keeps it.
	public static void Load (string name, int level) {
		int index = Array.IndexOf (names, name);
		// An unknown name throws before anything is cleared, so the current scene survives a
		// mistyped "scene".
		if (index < 0) {
			throw new KeyNotFoundException ("no scene " + name);
		}
		// A scene left paused at timeScale 0 would otherwise load frozen.
		Time.timeScale = 1;
		// LoadScene empties Engine.objects, so every object made below belongs to the new scene
		// only.
		Engine.LoadScene (name, index);
		if (index == 0) {
			MainMenu ();
		} else if (index == 1) {
			if (level >= 0) {
				// The level is stored before GamePlay adds any component, so Awake of each new
				// script can already read it.
				PlayerPrefs.SetInt ("LevelNumber", level);
			}
			GamePlay ();
		} else {
			if (level >= 0) {
				MapView.cur_level = level;
			}
			Hunting ();
		}
	}

	/// <summary>
	/// A null tag leaves the object untagged. An inactive object is still listed in Engine.objects,
	/// so GameObject.Find misses it but Actions.Find does not.
	/// </summary>
	static GameObject Make (string name, bool active = true, string tag = null) {
		GameObject o = new GameObject (name);
		o.tag = tag;
		o.SetActive (active);
		return o;
	}

	/// <summary>
	/// The component's Awake runs inside AddComponent, before the caller sets any of its fields.
	/// </summary>
	static T Add<T> (string name, bool active = true, string tag = null) where T : Component, new() {
		return Make (name, active, tag).AddComponent<T> ();
	}

	static Manager GameManager () {
		GameObject o = Make ("Game Manager");
		o.AddComponent<Camera> ();
		Manager manager = o.AddComponent<Manager> ();
		// Playing this clip prints "sound: click", which the tests count.
		manager.btnClick = new AudioClip { name = "click" };
		return manager;
	}

	static void MainMenu () {
		Manager manager = GameManager ();
		// MenuList is indexed by position. GamePlay fills slots 0 to 3, and here the main menu's
		// two panels sit at 4 and 5.
		manager.MenuList = new[] { null, null, null, null, Make ("MainMenu"), Make ("LevelSelection", false) };
		Add<GUIText> ("BestKill", true, "BestKill");
	}

	static void GamePlay () {
		Manager manager = GameManager ();
		manager.MenuList = new[] { Make ("PauseMenu", false), null, Make ("GameOver", false), Make ("LevelComplete", false) };
		// Levels[0] is Level1 and Levels[7] is Level8, all hidden at first.
		manager.Levels = Enumerable.Range (1, 8).Select (i => Make ("Level" + i, false)).ToArray ();
		GameObject player = manager.Player = Make ("Player");
		manager.Hint = Make ("Hint", false, "Hint");
		// Manager is given both the Hint object and its GUIText, which share one object.
		manager.hint = manager.Hint.AddComponent<GUIText> ();
		manager.Weapon = Make ("Weapon");
		manager.kills = Add<GUIText> ("Kills", true, "Kill");
		manager.target = Add<Text> ("Target");
		manager.time = Add<Text> ("Time");
		manager.health = Add<Slider> ("Health");
		Make ("Hood");
		for (int i = 0; i < 8; i++) {
			// PlayerPoint1 to PlayerPoint8 lie 2 apart along x. SpawnPoint0 to SpawnPoint7 lie 5
			// apart at z 15, so SpawnPoint6 is at (30, 0, 15).
			Make ("PlayerPoint" + (i + 1)).transform.position = new Vector3 (i * 2, 0, 0);
			Make ("SpawnPoint" + i).transform.position = new Vector3 (i * 5, 0, 15);
		}
		GameObject deadBody = Make ("DeadBody", false);
		string[] zombies = { "FatZombiePrefab", "FemaleZombiePrefab", "MaleZombiePrefab", "FemaleZombie" };
		for (int i = 0; i < 4; i++) {
			GameObject zombie = Make (zombies[i]);
			// GameObject.Find works here only because the spawn points were made active.
			zombie.transform.position = GameObject.Find ("SpawnPoint" + i).transform.position;
			// With stoppingDistance 2, the agent stops moving once it is within 2 units of its
			// destination.
			zombie.AddComponent<NavMeshAgent> ().stoppingDistance = 2;
			zombie.AddComponent<Animation> ();
			EnemyAI ai = zombie.AddComponent<EnemyAI> ();
			ai.myTransform = zombie.transform;
			ai.Player = player.transform;
			// All four zombies share this one inactive DeadBody object.
			ai.deadBody = deadBody;
		}
	}

	static void Hunting () {
		Add<GameMusic> ("Music").gameObject.AddComponent<AudioSource> ();
		GameObject o = Make ("Timer");
		o.AddComponent<AudioSource> ();
		Timer timer = o.AddComponent<Timer> ();
		timer.attack = new AudioClip { name = "attack" };
		timer.Player = Make ("Player");
		timer.hint = Make ("Hint");
		timer.lvlhint = timer.hint.AddComponent<GUIText> ();
		timer.hud = Make ("HUD");
		timer.time = timer.hud.AddComponent<GUIText> ();
		timer.target = Add<GUIText> ("Target");
		timer.gameover = Make ("GameOver", false);
		timer.levelcomplete = Make ("LevelComplete", false);
		timer.pause = Add<GUITexture> ("Pause");
		timer.hit = Add<GUITexture> ("Hit");
		timer.hit.enabled = false;
		// Five positions from (0, 0, 5) to (40, 0, 5), 10 apart.
		timer.anipos = Enumerable.Range (0, 5).Select (i => new Vector3 (i * 10, 0, 5)).ToArray ();
		timer.Bear = Animals ("Bear", 6);
		timer.Boar = Animals ("Boar", 3);
		timer.Stag = Animals ("Stag", 6);
		timer.Wolf = Animals ("Wolf", 5);
		timer.RHINO = Animals ("RHINO", 4);
	}

	/// <summary>
	/// Gives name0 to name(count-1), all hidden, so Stag with 6 yields Stag0 to Stag5.
	/// </summary>
	static GameObject[] Animals (string name, int count) {
		return Enumerable.Range (0, count).Select (i => Make (name + i, false)).ToArray ();
	}
}
