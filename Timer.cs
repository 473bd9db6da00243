/*
 * Runs one timed hunting level chosen by MapView.cur_level (0 to 11). Start picks the kill target,
 * time limit, player pose from anipos and the animals to enable, then writes the hint text. Update
 * shows the hint for 3 seconds through HintWait, then counts gameTime down. When time is nearly
 * out or is_Timeup is set, it runs WaitGameOver once. FixedUpdate watches cur_target reach
 * totaltarget and runs WaitLevelComplete, which saves level progress before showing the complete
 * screen. The static flags keep their values across scene loads, so Start resets them.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour 
{
	public GameObject Player;
	public GameObject gameover;
	public GameObject levelcomplete;
	public GameObject hint;
	public GameObject hud;
	public static bool is_touch = false;
	public GUITexture pause;
	public GUITexture hit;
	public static float gameTime;
	private float totaltime;
	public static float remaintime;
	static float best;
	static float current;
	public GUIText time;
	public GUIText lvlhint;
	public GUIText target;
	private GameObject instantiatedObj;
	private int a;
	private string text = string.Empty;
	private string animaltext = string.Empty;
	private string targettext = string.Empty;
	private int totaltarget = 2;
	/// <summary>
	/// FixedUpdate compares this with totaltarget to detect completion.
	/// </summary>
	public int cur_target;
	/// <summary>
	/// By the indices used in Start, Bear and Stag need 6 entries, Wolf 5, Boar 3 and RHINO 4.
	/// </summary>
	public GameObject[] Bear;
	public GameObject[] Boar;
	public GameObject[] Stag;
	public GameObject[] Wolf;
	public GameObject[] RHINO;
	public static bool is_Timeup;
	public static bool is_pause = false;
	public AudioClip attack;
	/// <summary>
	/// Entries 0 to 4 are used as player start positions.
	/// </summary>
	public Vector3[] anipos;
	bool levelcomp;

	void Start () {
		if (GameMusic.is_music_On) {
						GameObject.Find ("Music").SendMessage ("MusicOn");
				} else {
						GameObject.Find ("Music").SendMessage ("MusicOff");
				}
		levelcomp = false;
		Time.timeScale = 1;
		hint.SetActiveRecursively (true);
		is_touch = false;
		pause.enabled = true;
		// Starting paused sends Update's first frame to the branch that starts HintWait.
		is_pause = true;
		is_Timeup = false;
		animaltext = string.Empty;
		hud.SetActive (false);
		best = PlayerPrefs.GetFloat ("best_" + MapView.cur_level);
		// A stored best of 75 seconds gives mi 1 and se 15, shown as "1:15".
		int mi = Mathf.FloorToInt (best / 60f);
		int se = Mathf.FloorToInt (best - mi * 60f);
		best = PlayerPrefs.GetFloat ("best_" + MapView.cur_level);
					
		text = string.Format ("{0:0}:{1:00}", mi, se);
		
			
		// A level outside 0 to 11 keeps totaltarget 2 and totaltime 0. gameTime then starts at 0,
		// and once HintWait unpauses, the under-1-second check triggers game over.
		if (MapView.cur_level == 0) {
			
			totaltarget = 2;
			totaltime = 60f;
			Player.transform.position = anipos [0];
			Player.transform.Rotate (0f, 260f, 0f);
			for (int i=0; i<2; i++) {
				RHINO [i].SetActive (true);
			}
			lvlhint.text = "Kill 2 RHINOCEROS in " + totaltime + " seconds";
				} else if (MapView.cur_level == 1) {

			totaltarget = 2;
			totaltime = 60f;
			
			
			Player.transform.position = anipos [0];
			Player.transform.Rotate (0f, 95f, 0f);
			for (int i=0; i<2; i++) {
			
				Bear [i].SetActive (true);
			}
			lvlhint.text = "Kill 2 Bears in " + totaltime + " seconds";
		} else if (MapView.cur_level == 2) {
			
			Player.transform.position = anipos [3];
			Player.transform.Rotate (21f, 215f, 9f);
			totaltarget = 2;
			totaltime = 45f;
			for (int i=0; i<2; i++) {
				Wolf [i].SetActive (true);
			}
			lvlhint.text = "Kill 2 Wolf in " + totaltime + " seconds";
		} else if (MapView.cur_level == 3) {
			totaltarget = 2;
			totaltime = 60f;
			
			Player.transform.position = anipos [0];
			Player.transform.Rotate (0f, 260f, 0f);
			for (int i=0; i<2; i++) {
				Stag [i].SetActive (true);
			}
			lvlhint.text = "Kill 2 Stags in " + totaltime + " seconds";
		} else if (MapView.cur_level == 4) {
			totaltarget = 3;
			totaltime = 90f;
			
			
			
			Player.transform.position = anipos [0];
			Player.transform.Rotate (0f, 260f, 0f);
			for (int i=0; i<3; i++) {
				Boar [i].SetActive (true);
			}
			lvlhint.text = "Kill 3 Boars in " + totaltime + " seconds";
		} else if (MapView.cur_level == 5) {
			totaltarget = 3;
			totaltime = 90f;
			Player.transform.position = anipos [0];
			Player.transform.Rotate (0f, 260f, 0f);
			for (int i=1; i<4; i++) {
				RHINO [i].SetActive (true);
			}
			lvlhint.text = "Kill 3 RHINOCEROS in " + totaltime + " seconds";
		} else if (MapView.cur_level == 6) {
			totaltarget = 3;
			totaltime = 90f;
			Player.transform.position = anipos [1];
			Player.transform.Rotate (355f, 35f, 0f);
			for (int i=0; i<3; i++) {
				Bear [i].SetActive (true);
			}
			lvlhint.text = "Kill 3 Bears in " + totaltime + " seconds";
		} else if (MapView.cur_level == 7) {
			totaltarget = 3;
			totaltime = 120f;
			Player.transform.position = anipos [1];
			Player.transform.Rotate (0f, 160f, 0f);
			for (int i=2; i<5; i++) {
				Stag [i].SetActive (true);
			}
			lvlhint.text = "Kill 3 Stags in " + totaltime + " seconds";
		} else if (MapView.cur_level == 8) {
			totaltarget = 3;
			totaltime = 60f;
			
			Player.transform.position = anipos [4];
			Player.transform.Rotate (17f, 238f, 9f);
			for (int i=2; i<5; i++) {
				Wolf [i].SetActive (true);
			}
			lvlhint.text = "Kill 3 Wolf in " + totaltime + " seconds";
		} else if (MapView.cur_level == 9) {
			totaltarget = 4;
			totaltime = 90f;
			Player.transform.position = anipos [2];
			Player.transform.Rotate (15f, 300f, 0f);
			for (int i=2; i<6; i++) {
				Bear [i].SetActive (true);
			}
			lvlhint.text = "Kill 4 Bears in " + totaltime + " seconds";
		} else if (MapView.cur_level == 10) {
			totaltarget = 4;
			totaltime = 150f;
			
			
			
			Player.transform.position = anipos [2];
			Player.transform.Rotate (8f, 90f, 0f);
			for (int i=2; i<6; i++) {
				Stag [i].SetActive (true);
			}
			lvlhint.text = "Kill 4 Stags in " + totaltime + " seconds";
		} else if (MapView.cur_level == 11) {
			totaltarget = 5;
			totaltime = 150f;
			Player.transform.position = anipos [4];
			Player.transform.Rotate (10f, 250f, 0f);
			for (int i=1; i<6; i++) {
				Stag [i].SetActive (true);
			}
			lvlhint.text = "Kill 5 Stags in " + totaltime + " seconds";

		}
				gameTime = totaltime;

	}

	void Update () 
	{
		// When is_touch is true but is_pause is also true, the return below leaves Update,
		// skipping the game-over check and the target label.
		if (is_touch && !is_pause) 
		{
			if (gameTime > 0) 
			{
				// The label is built from gameTime before this frame's decrement; 60.0 shows
				// "01:00".
				int mi = Mathf.FloorToInt (gameTime / 60f);
				int se = Mathf.FloorToInt (gameTime - mi * 60f);
				gameTime -= Time.deltaTime;
				// remaintime holds elapsed seconds, not time left.
				remaintime = totaltime - gameTime;
				text = string.Format ("{0:00}:{1:00}", mi, se);
				time.text = text;
			}
		} 
		else 
		{
			if(is_touch)
				return;
			StartCoroutine(HintWait());
			is_touch = true;
		}

		// The 1-second threshold is used because the countdown stops once gameTime is no longer
		// positive.
		if( gameTime <1f || is_Timeup){
			
			if(is_pause)
				return;
			// StartCoroutine runs WaitGameOver up to its first yield at once, so it reads
			// is_Timeup before the next lines clear it.
			StartCoroutine(WaitGameOver());
			is_pause=true;
			Debug.Log("pause"+is_pause);
			is_Timeup=false;

					}
		
		target.text = cur_target + "/" + totaltarget;
		


	}

	void FixedUpdate(){

		// If is_pause is true, for example during the hint, levelcomp stays false and the check
		// repeats on the next physics step.
		if (cur_target == totaltarget && !levelcomp) {
		
			if( is_pause)
				return ;
			StartCoroutine(WaitLevelComplete());
			is_pause=true;
			levelcomp=true;
			Debug.Log("pause"+is_pause);
			
		}

		}
	IEnumerator WaitGameOver(){
		
		if (is_Timeup) {
			hit.enabled = true;
			audio.PlayOneShot (attack);
		}
	
		yield return new WaitForSeconds (1);
		hit.enabled = false;
		Gameover ();
		
	}
	IEnumerator WaitLevelComplete(){

		
		// The level is capped at 11, so finishing level 11 rewrites the same keys.
		if (MapView.cur_level < 11) {
			MapView.cur_level ++;
		}		
		
		// This stores an unlock flag for the next level and the highest level reached.
		PlayerPrefs.SetInt ("level_" + MapView.cur_level, 1);
		PlayerPrefs.SetInt("levels",MapView.cur_level);
		yield return new WaitForSeconds (2);
		LevelComplete ();
	
	}

	IEnumerator HintWait(){
		
		
		yield return new WaitForSeconds (3);
		// This ends the hint phase and starts the countdown in Update.
		is_pause = false;
		hint.SetActiveRecursively (false);
		Debug.Log("is_pause"+is_pause);
		hud.SetActive (true);
	}
	void Gameover(){
		
		
		pause.enabled = false;
		GameObject interstitialAds = new GameObject ("InterstitialAds");
		interstitialAds.AddComponent ("AdmobInterstitial");
		
		
		gameover.SetActiveRecursively (true);
		
	}

	void   LevelComplete(){
		is_pause = true;
		Debug.Log("MapView");
		pause.enabled = false;
		levelcomplete.SetActiveRecursively (true);
		// With a 90-second limit and 30.2 seconds left, current is 59.8.
		current = totaltime - gameTime;
		
		
		GameObject interstitialAds = new GameObject ("InterstitialAds");
		interstitialAds.AddComponent ("AdmobInterstitial");
	}
		IEnumerator WaitTime () {
				yield return new WaitForSeconds (2);
		}

}
