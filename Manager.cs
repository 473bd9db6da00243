/*
 * Runs the zombie level flow in the menu and gameplay scenes, keyed on the LevelNumber value
 * stored in PlayerPrefs. SetLevels picks the starting health, kill target and time limit for
 * levels 1 to 8, and Settingproperties moves the player to that level's spawn point and enables
 * its level object. Each GamePlay frame copies health to the slider, counts the clock down and
 * shows at most one end screen, freezing time with Time.timeScale. MenuList[2] is shown on low
 * health or timeout, and MenuList[3] when kills reach the target. The isUp flag stops a second end
 * screen from firing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;


public class Manager : MonoBehaviour {
	public GameObject[] MenuList;
	public AudioClip btnClick;
	public float playerHealth=100f;
	public GameObject Player;
	public GameObject[] Levels;
	/// <summary>
	/// The level is complete when deadZombies equals targetZombies; SetLevels sets the target and
	/// CalculateDeadZombies adds to the count.
	/// </summary>
	private int deadZombies=0,ZombieCounter=0,currentLevel,targetZombies;
	private float gameTime;
	/// <summary>
	/// Once isUp is true the clock stops and no other end screen can fire; isMissionCompleted keeps
	/// the completion branch from running twice.
	/// </summary>
	private bool isUp=false,isAnimRun,isMissionCompleted=false;
	public GUIText kills,hint;
	public GameObject Hint,Weapon;
	public GUIText bestKills;
	public UnityEngine.UI.Text target,time;
	public Slider health;
	/// <summary>
	/// minutes, seconds and hundredths are only used to build the clock label.
	/// </summary>
	float minutes;
	float seconds;
	float hundredths;
	// Use this for initialization
	void Start () {

		// GetInt returns 0 for a missing key, so on first launch this stores level 1 and skips
		// level setup for this Start call.
		if (PlayerPrefs.GetInt ("LevelNumber") == 0) {
		
			PlayerPrefs.SetInt ("LevelNumber", 1);
		
		}
		else{
			SetLevels();
			// Wait is started but not awaited, so Settingproperties runs at once.
			if (Application.loadedLevelName == "GamePlay") {
			
				StartCoroutine (Wait ());
				Settingproperties ();
			
			}
		}
		// Scene index 0 is treated as the menu scene, where the best-kills label is found by tag.
		if (Application.loadedLevel > 0) {
		} else {
			if (GameObject.Find("MainMenu")) {
				
				if (PlayerPrefs.GetInt ("BestKill") == 0) {
					
					PlayerPrefs.SetInt ("BestKill", 0);
					
				} else {
				}
				
				bestKills = GameObject.FindWithTag ("BestKill").guiText;
				
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// In a gameplay scene this return leaves the whole Update, so health, clock and completion
		// checks are skipped that frame.
		if (Input.GetKeyDown (KeyCode.Escape)) {
						if (Application.loadedLevel > 0) {
								if (GameObject.Find ("PauseMenu") || GameObject.Find ("GameOver") || GameObject.Find ("LevelComplete") || !GameObject.Find ("Hood"))
										return;
						} else {
								if (GameObject.Find ("LevelSelection")) {
										LoadMenu (4);
										UnLoadMenu (5);
								} else {
										Application.Quit ();
								}
						}
		
				}

		// This check sits outside the scene test, so it runs in any scene with this component.
		if (playerHealth < 10 && !isUp) {
			
			if(isUp) return;
			isUp=true;
			GameObject Fullscreen_Ob = new GameObject("Admob Ad");
			Fullscreen_Ob.AddComponent("AdmobInterstitial");
			// With timeScale at 0, Time.deltaTime is 0 and scaled WaitForSeconds coroutines stall
			// until time is resumed.
			Time.timeScale=0;


			
			LoadMenu(2);
			
			
		}
		
		if (Application.loadedLevelName == "GamePlay") {
			
			// SetLevels sets the slider maximum to the starting health, so on level 3 the bar
			// starts at 100/100.
			health.value=playerHealth;
			if(GameObject.Find("PauseMenu") || GameObject.Find("GameOver") || GameObject.Find("LevelComplete")){
				
				Weapon.SetActive(false);
				
			}
			else{
				
				Weapon.SetActive(true);
				
			}
			
			// The clock runs only after hintPopup sets isAnimRun and only while no end screen has
			// been raised.
			if(!isUp &&isAnimRun){
				
				gameTime-=Time.deltaTime;
			// For example, gameTime 130.4 gives minutes 2 and seconds 10.
			minutes = Mathf.Floor(gameTime/60);
			seconds = Mathf.Floor(gameTime-minutes*60);
				// hundredths is its own counter that wraps after 99; it is not derived from
				// gameTime.
				hundredths += Time.deltaTime * 100;
				if (hundredths > 99)
					hundredths = 0;
			time.text= string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds,hundredths);
				
			}
			
			if(gameTime<0 && !isUp){
			
				if(isUp)return ;
				isUp=true;
				GameObject Fullscreen_Ob = new GameObject("Admob Ad");
				Fullscreen_Ob.AddComponent("AdmobInterstitial");

				time.text=String.Format("{0:00}:{1:00}:{2:00}", 0, 0,0);
				LoadMenu(2);
				Time.timeScale=0;
				// kills is looked up again by tag after the game-over screen is shown.
				kills=GameObject.FindWithTag("Kill").guiText;
			}
			
			// This fires only on exact equality; a kill count that steps past the target does not
			// trigger it.
			if(targetZombies==deadZombies && !isUp && !isMissionCompleted){
			
				if(isUp)return ;
				isUp=true;
				isMissionCompleted=true;
				PlayerPrefs.SetInt("level_comp",PlayerPrefs.GetInt("level_comp")+1);
				GameObject Fullscreen_Ob = new GameObject("Admob Ad");
				Fullscreen_Ob.AddComponent("AdmobInterstitial");
				LoadMenu(3);
				Time.timeScale=0;
				// LevelNumber is unchanged here, so both calls reload the same level and reset
				// health, target and time. The hintPopup that SetLevels starts stays stalled while
				// timeScale is 0.
				Settingproperties();

				SetLevels();
				
			}

			
		}
		
		
		else if(Application.loadedLevelName == "MainMenu"){
			
			bestKills.text = PlayerPrefs.GetInt("BestKill").ToString();
			
			
			
		}
		
		
	}
	
	void CalculateDeadZombies(int dead){
		// dead is added to the running total, so several kills can be reported in one call.
		deadZombies+=dead;
		kills.text=deadZombies.ToString();
		target.text=deadZombies.ToString()+" / "+targetZombies.ToString();
		
		
		// The stored best is the most kills of a single game.
		PlayerPrefs.SetInt("BestKill",Mathf.Max(PlayerPrefs.GetInt("BestKill"),deadZombies));
		


		
		
	
	}
	
	void spawnZombies(int zc){
		
		ZombieCounter =zc;
		
	}
		
	/// <summary>
	/// Only levels 1 to 8 are in the table; any other number leaves the previous values but still
	/// refreshes the labels. Level 1 does not reset deadZombies.
	/// </summary>
	void SetLevels(){
		
	if(PlayerPrefs.GetInt("LevelNumber") == 1){
			
			playerHealth=200;
			targetZombies=8;
			gameTime=130;
			StartCoroutine(hintPopup());
			
		}else if(PlayerPrefs.GetInt("LevelNumber") == 2){
			playerHealth=200;
			targetZombies=12;
			deadZombies=0;
			gameTime=160;
			StartCoroutine(hintPopup());
			
			
		}else if(PlayerPrefs.GetInt("LevelNumber") == 3){
			playerHealth=100;
			targetZombies=16;
			deadZombies=0;
			gameTime=190;
			
			StartCoroutine(hintPopup());
			
			
		}
		else if(PlayerPrefs.GetInt("LevelNumber") == 4){
			playerHealth=150;
			targetZombies=20;
			deadZombies=0;
			gameTime=220;
			
			StartCoroutine(hintPopup());
			
			
			
		}else if(PlayerPrefs.GetInt("LevelNumber") == 5){
			playerHealth=150;
			targetZombies=24;
			deadZombies=0;
			
			gameTime=250;
			
			StartCoroutine(hintPopup());
			
			
			
		}else if(PlayerPrefs.GetInt("LevelNumber") == 6){
			playerHealth=150;
			targetZombies=28;
			deadZombies=0;
			
			
			gameTime=280;

			StartCoroutine(hintPopup());
			
			
			
		}else if(PlayerPrefs.GetInt("LevelNumber") == 7){
			playerHealth=100;
			targetZombies=32;
			deadZombies=0;
			
			gameTime=350;

			StartCoroutine(hintPopup());
			
			
			
		}else if(PlayerPrefs.GetInt("LevelNumber") == 8){
			playerHealth=100;
			targetZombies=40;
			deadZombies=0;
			gameTime=240;
			
			StartCoroutine(hintPopup());
			
			
			
		}

		
		
				
		

		if (Application.loadedLevelName == "GamePlay"){
			
			// The maximum equals the starting health, so the bar starts full.
			health.maxValue=playerHealth;
			
			
			
			
			target.text=deadZombies.ToString()+" / "+targetZombies.ToString();
			// This writes to the hint label currently referenced; hintPopup fetches it again after
			// the hint object is activated.
			hint.text="Kill  "+targetZombies.ToString()+"   Zombies";
			
			
		}

		
		
	
	}
	
	
	void SettingTargets(){
		
		if(PlayerPrefs.GetInt("LevelNumber") == 1){
			
			
			
		}
		
	}
	
	/// <summary>
	/// Indices used in this class are 2 (game over), 3 (level complete), 4 and 5.
	/// </summary>
	void LoadMenu(int index)
	{
		MenuList[index].SetActiveRecursively (true);
	}
	
	void UnLoadMenu(int index)
	{
		MenuList[index].SetActiveRecursively (false);
	}
	
	void Click()
	{
		AudioSource.PlayClipAtPoint (btnClick, camera.transform.position);
	}
	
	/// <summary>
	/// Player point N maps to Levels[N-1], so Levels needs at least 8 entries.
	/// </summary>
	void Settingproperties(){
		
		if (PlayerPrefs.GetInt ("LevelNumber") == 1) {
		
			Player.transform.position=GameObject.Find("PlayerPoint1").transform.position;
			Levels[0].SetActive(true);
		}
		else if (PlayerPrefs.GetInt ("LevelNumber") == 2) {
			
			
			
			Player.transform.position=GameObject.Find("PlayerPoint2").transform.position;
			Levels[1].SetActive(true);
			
		}
		else if(PlayerPrefs.GetInt ("LevelNumber") == 3){
			
			Player.transform.position=GameObject.Find("PlayerPoint3").transform.position;
			
			Levels[2].SetActive(true);
			
		}
		else if(PlayerPrefs.GetInt ("LevelNumber") == 4){
			
			Player.transform.position=GameObject.Find("PlayerPoint4").transform.position;
			
			Levels[3].SetActive(true);
			
		}
		else if(PlayerPrefs.GetInt ("LevelNumber") == 5){
			
			Player.transform.position=GameObject.Find("PlayerPoint5").transform.position;
			
			Levels[4].SetActive(true);
			
		}
		else if(PlayerPrefs.GetInt ("LevelNumber") == 6){
			
			Player.transform.position=GameObject.Find("PlayerPoint6").transform.position;
			
			Levels[5].SetActive(true);
			
		}
		else if(PlayerPrefs.GetInt ("LevelNumber") == 7){
			
			Player.transform.position=GameObject.Find("PlayerPoint7").transform.position;
			
			Levels[6].SetActive(true);
			
		}
		else if(PlayerPrefs.GetInt ("LevelNumber") == 8){
			
			Player.transform.position=GameObject.Find("PlayerPoint8").transform.position;
			
			Levels[7].SetActive(true);
			
		}
		
		// This clears the completion flag so the next level can complete.
		isMissionCompleted=false;
		
	}
	
	IEnumerator Wait () {
		yield return new WaitForSeconds (5);
	}

	/// <summary>
	/// Stops the clock, waits 2 s, shows the hint for 5 s, then restarts the clock. If PauseMenu is
	/// found, isAnimRun is left as it was.
	/// </summary>
	IEnumerator hintPopup () {
		if (Application.loadedLevelName == "GamePlay") {
			
			
			if(!GameObject.Find("PauseMenu")){
				
				isAnimRun=false;
				
				yield return new WaitForSeconds (2);
				
				Hint.SetActive(true);
				// FindWithTag only finds active objects, so the lookup must come after
				// SetActive(true).
				hint=GameObject.FindWithTag("Hint").guiText;
				
				yield return new WaitForSeconds (5);
				
				Hint.SetActive(false);
				
				isAnimRun=true;
			}
			

			}
	}
	


}
