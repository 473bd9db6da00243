// One test a job of shared/jobs.md, then the rules they rest on. The scenes are the example's own, driven by
// its typed actions. The tests share static state, so they run one at a time in this one class.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests {
	/// <summary>
	/// The constructor sends all console output here, so Printed can count sounds and ads.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	/// <summary>
	/// xUnit makes a new instance for each test, so this resets the shared statics every time. The
	/// objects are cleared by each test's first "scene" action instead.
	/// </summary>
	public JobTests () {
		PlayerPrefs.DeleteAll ();
		Engine.quit = false;
		Controllergame.resume = true;
		GameMusic.is_music_On = true;
		Console.SetOut (output);
	}

	/// <summary>
	/// Action errors are printed, not thrown, so a mistyped action shows up only as a failed
	/// assert.
	/// </summary>
	void Run (params string[] lines) {
		foreach (string line in lines) {
			Actions.Do (line);
		}
	}

	static GameObject Find (string name) {
		// Includes hidden objects and takes the first created. With no such object, First throws.
		return Engine.objects.First (o => o.name == name);
	}

	static string Text (string name) {
		GameObject o = Find (name);
		// GUIText is read first, else the UI Text. An object with neither fails with an exception.
		return o.guiText ? o.guiText.text : o.GetComponent<Text> ().text;
	}

	static Manager Manager () {
		return Find ("Game Manager").GetComponent<Manager> ();
	}

	int Printed (string what) {
		// The argument is a regular expression. The strings passed here hold no special
		// characters.
		return Regex.Matches (output.ToString (), what).Count;
	}

	[Fact]
	public void MainMenuStoresLevelOneThenShowsBestKillAndClicks () {
		Run ("scene MainMenu", "wait 0.02");
		// One frame of MainMenu stores level 1 when no level is saved.
		Assert.Equal (1, PlayerPrefs.GetInt ("LevelNumber"));
		PlayerPrefs.SetInt ("BestKill", 5);
		// Reloading clears the objects but keeps PlayerPrefs, so the new BestKill text reads the
		// 5.
		Run ("scene MainMenu", "wait 0.02", "click");
		Assert.Equal ("5", Text ("BestKill"));
		Assert.Equal (1, Printed ("sound: click"));
	}

	[Fact]
	public void EscapeLeavesLevelSelectionThenQuits () {
		// The first Escape leaves level selection and does not quit. The second, from the main
		// menu, quits.
		Run ("scene MainMenu", "wait 0.02", "close MainMenu", "open LevelSelection", "key Escape", "wait 0.02");
		Assert.True (Find ("MainMenu").activeSelf);
		Assert.False (Find ("LevelSelection").activeSelf);
		Assert.False (Engine.quit);
		Run ("key Escape", "wait 0.02");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void ZombieLevelStartsWithHintThenClock () {
		Run ("scene GamePlay 1", "wait 1");
		Assert.Equal (200, Find ("Health").GetComponent<Slider> ().maxValue);
		Assert.Equal ("0 / 8", Text ("Target"));
		Assert.Equal ("Kill  8   Zombies", Text ("Hint"));
		// Level 1 puts the player at PlayerPoint1, (0, 0, 0).
		Assert.Equal (Find ("PlayerPoint1").transform.position, Find ("Player").transform.position);
		Assert.True (Find ("Level1").activeSelf);
		Assert.False (Find ("Hint").activeSelf);
		Run ("wait 2");
		// The hint is hidden for the first second and shown by 3 s.
		Assert.True (Find ("Hint").activeSelf);
		Run ("wait 5.5");
		Assert.False (Find ("Hint").activeSelf);
		Assert.StartsWith ("02:08:", Text ("Time"));
	}

	[Fact]
	public void ZombiesChaseThenAttackAndDrainHealth () {
		Run ("scene GamePlay 1", "wait 1");
		Assert.Equal ("walk", Find ("FatZombiePrefab").GetComponent<Animation> ().playing);
		Assert.Equal ("run", Find ("FemaleZombiePrefab").GetComponent<Animation> ().playing);
		Assert.Equal ("shamble", Find ("FemaleZombie").GetComponent<Animation> ().playing);
		// Each zombie starts at z 15 and has moved toward the player, who stands at z 0.
		Assert.True (Find ("FatZombiePrefab").transform.position.z < 15);
		Run ("wait 5");
		Assert.StartsWith ("attack", Find ("FatZombiePrefab").GetComponent<Animation> ().playing);
		// Health starts at the slider's 200, so the attacks have drained between 1 and 50.
		Assert.InRange (Manager ().playerHealth, 150, 199);
		Assert.Equal (Manager ().playerHealth, Find ("Health").GetComponent<Slider> ().value, 1f);
		// attack2 keeps the zombie turned to the player.
		Transform zombie = Engine.objects.First (o => o.GetComponent<Animation> () && o.GetComponent<Animation> ().playing == "attack2").transform;
		Vector3 player = Find ("Player").transform.position;
		// The yaw from LookRotation is atan2(dx, dz) in degrees, compared here to one decimal
		// place.
		Assert.Equal (Math.Atan2 (player.x - zombie.position.x, player.z - zombie.position.z) * 180 / Math.PI, zombie.rotation.y, 1);
	}

	[Fact]
	public void KillCountsAndRespawnsTheZombie () {
		// 40 damage on 100 hp leaves 60, and no kill is counted yet.
		Run ("scene GamePlay 1", "wait 8", "shoot FatZombiePrefab 40");
		Assert.Equal (60, Find ("FatZombiePrefab").GetComponent<EnemyAI> ().hp);
		Assert.Equal ("0 / 8", Text ("Target"));
		Run ("shoot FatZombiePrefab 60");
		Assert.Equal ("1", Text ("Kills"));
		Assert.Equal ("1 / 8", Text ("Target"));
		Assert.Equal (1, PlayerPrefs.GetInt ("BestKill"));
		// Find returns the first DeadBody, the inactive template. Last returns a newer copy made
		// at the kill.
		Assert.True (Find ("DeadBody") != Engine.objects.Last (o => o.name == "DeadBody"));
		// The killed zombie returns to its own spawn point with full hp.
		Assert.Equal (Find ("SpawnPoint0").transform.position, Find ("FatZombiePrefab").transform.position);
		Assert.Equal (100, Find ("FatZombiePrefab").GetComponent<EnemyAI> ().hp);
	}

	[Fact]
	public void RespawnUsesTheLaterSpawnPointsAfterLevelOne () {
		Run ("scene GamePlay 3", "wait 0.02", "shoot MaleZombiePrefab 100");
		// Zombie 2 would use SpawnPoint2 at level 1. At level 3 it comes back at SpawnPoint6, (30,
		// 0, 15).
		Assert.Equal (Find ("SpawnPoint6").transform.position, Find ("MaleZombiePrefab").transform.position);
	}

	[Fact]
	public void LowHealthEndsTheGameOnceWithOneAd () {
		// 40 s of attacks take health under 10, which ends the game and freezes time.
		Run ("scene GamePlay 1", "wait 40");
		Assert.True (Manager ().playerHealth < 10);
		Assert.True (Find ("GameOver").activeSelf);
		Assert.False (Find ("Weapon").activeSelf);
		Assert.Equal (0, Time.timeScale);
		// Two more seconds at timeScale 0 must not request or show a second ad.
		Run ("wait 2");
		Assert.Equal (1, Printed ("ad requested"));
		Assert.Equal (1, Printed ("ad shown"));
	}

	[Fact]
	public void HealthDrainStopsAtFive () {
		Run ("scene GamePlay 1", "wait 40");
		// Time is restarted by hand to check that the drain stops at a floor of 5.
		Time.timeScale = 1;
		Run ("wait 10");
		Assert.InRange (Manager ().playerHealth, 4.9f, 5f);
	}

	[Fact]
	public void TimeUpEndsTheGame () {
		// The test stops the zombies so that only the clock can end the game.
		Controllergame.resume = false;
		Run ("scene GamePlay 1", "wait 136.9");
		Assert.False (Find ("GameOver").activeSelf);
		// Game over comes between 136.9 s and 137.1 s, with the clock at zero.
		Run ("wait 0.2");
		Assert.Equal ("00:00:00", Text ("Time"));
		Assert.True (Find ("GameOver").activeSelf);
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void ReachingTheTargetCompletesTheLevel () {
		Run ("scene GamePlay 1", "wait 1");
		for (int i = 0; i < 8; i++) {
			// Each 100-damage shot kills and respawns the same zombie, so it counts eight times.
			Run ("shoot MaleZombiePrefab 100");
		}
		Run ("wait 0.1");
		Assert.True (Find ("LevelComplete").activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("level_comp"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (1, Printed ("ad shown"));
	}

	[Fact]
	public void KillsAfterGameOverDoNotCompleteTheLevel () {
		Run ("scene GamePlay 1", "wait 40");
		// Health is already low from 40 s of attacks, so the game is over before these kills.
		for (int i = 0; i < 8; i++) {
			Run ("shoot MaleZombiePrefab 100");
		}
		Run ("wait 0.1");
		// The counter still rises, but the level neither completes nor saves level_comp.
		Assert.Equal ("8 / 8", Text ("Target"));
		Assert.False (Find ("LevelComplete").activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("level_comp"));
	}

	[Fact]
	public void EscapeWithAMenuUpSkipsTheRestOfThatFrame () {
		Run ("scene GamePlay 1", "wait 0.02", "open PauseMenu", "key Escape");
		// The frame that handles Escape with a menu open ends early, so this low health ends the
		// game only one frame later.
		Manager ().playerHealth = 5;
		Run ("wait 0.02");
		Assert.False (Find ("GameOver").activeSelf);
		Run ("wait 0.02");
		Assert.True (Find ("GameOver").activeSelf);
	}

	[Fact]
	public void LevelTableEdges () {
		// Level 8 has 100 health, a target of 40 and PlayerPoint8 at (14, 0, 0).
		Run ("scene GamePlay 8", "wait 0.02");
		Assert.Equal (100, Find ("Health").GetComponent<Slider> ().maxValue);
		Assert.Equal ("0 / 40", Text ("Target"));
		Assert.Equal (Find ("PlayerPoint8").transform.position, Find ("Player").transform.position);
		Assert.True (Find ("Level8").activeSelf);
		// Outside 1 to 8 the fields keep their defaults: a target of 0 is met at once.
		Run ("scene GamePlay 9", "wait 0.02");
		Assert.Equal ("0 / 0", Text ("Target"));
		Assert.True (Find ("LevelComplete").activeSelf);
	}

	[Fact]
	public void HuntingLevelStartsWithHintThenHudAndClock () {
		// Level 0 shows the rhino hint with two rhinos, RHINO0 and RHINO1, and faces the player to
		// yaw 260.
		Run ("scene Hunting 0", "wait 0.02");
		Assert.True (Find ("Music").GetComponent<AudioSource> ().enabled);
		Assert.Equal ("Kill 2 RHINOCEROS in 60 seconds", Text ("Hint"));
		Assert.True (Find ("RHINO1").activeSelf);
		Assert.False (Find ("RHINO2").activeSelf);
		Assert.Equal ("(0.0, 260.0, 0.0)", Find ("Player").transform.rotation.ToString ());
		Assert.Equal ("0/2", Text ("Target"));
		Assert.False (Find ("HUD").activeSelf);
		// By 3.5 s the hint gives way to the HUD, whose clock reads 00:59.
		Run ("wait 3.5");
		Assert.False (Find ("Hint").activeSelf);
		Assert.True (Find ("HUD").activeSelf);
		Assert.Equal ("00:59", Text ("HUD"));
		GameMusic.is_music_On = false;
		// The music flag is read at load, so the new scene's AudioSource starts disabled.
		Run ("scene Hunting 11", "wait 0.02");
		Assert.False (Find ("Music").GetComponent<AudioSource> ().enabled);
		Assert.Equal ("Kill 5 Stags in 150 seconds", Text ("Hint"));
		Assert.False (Find ("Stag0").activeSelf);
		// Level 11 shows Stag1 to Stag5 and hides Stag0.
		Assert.True (Find ("Stag5").activeSelf);
	}

	[Fact]
	public void HuntingClockRunningOutEndsTheGame () {
		// The clock ends the hunt between 62 s and 63.1 s, without the attack sound.
		Run ("scene Hunting 0", "wait 62");
		Assert.False (Find ("GameOver").activeSelf);
		Run ("wait 1.1");
		Assert.True (Find ("GameOver").activeSelf);
		Assert.False (Find ("Pause").GetComponent<GUITexture> ().enabled);
		Assert.Equal (0, Printed ("sound: attack"));
		Assert.Equal (1, Printed ("ad shown"));
	}

	[Fact]
	public void AnimalAttackFlashesThenEndsTheGame () {
		// The attack flag is set after the hint, at 4 s. One frame later the Hit flash shows and
		// the sound plays.
		Run ("scene Hunting 0", "wait 4", "attack", "wait 0.02");
		Assert.True (Find ("Hit").GetComponent<GUITexture> ().enabled);
		Assert.Equal (1, Printed ("sound: attack"));
		Run ("wait 1");
		Assert.False (Find ("Hit").GetComponent<GUITexture> ().enabled);
		Assert.True (Find ("GameOver").activeSelf);
	}

	[Fact]
	public void HuntingTargetUnlocksTheNextLevel () {
		// Two kills meet level 0's target. The next level and the unlock keys are saved at once,
		// but LevelComplete waits about 2 s.
		Run ("scene Hunting 0", "wait 4", "kill", "kill", "wait 0.02");
		Assert.Equal (1, MapView.cur_level);
		Assert.Equal (1, PlayerPrefs.GetInt ("level_1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("levels"));
		Assert.False (Find ("LevelComplete").activeSelf);
		Run ("wait 2.1");
		Assert.True (Find ("LevelComplete").activeSelf);
		Assert.Equal (1, Printed ("ad shown"));
	}

	[Fact]
	public void LastHuntingLevelStaysAtEleven () {
		// Five kills meet level 11's target, and cur_level stays at the last level, 11.
		Run ("scene Hunting 11", "wait 4");
		for (int i = 0; i < 5; i++) {
			Run ("kill");
		}
		Run ("wait 0.02");
		Assert.Equal (11, MapView.cur_level);
		Assert.Equal (1, PlayerPrefs.GetInt ("level_11"));
	}

	[Fact]
	public void HuntingKillsAfterGameOverAreIgnored () {
		// After the attack ends the game, the kills neither advance the level nor complete it.
		Run ("scene Hunting 0", "wait 4", "attack", "wait 0.1", "kill", "kill", "wait 3");
		Assert.Equal (0, MapView.cur_level);
		Assert.False (Find ("LevelComplete").activeSelf);
	}
}
