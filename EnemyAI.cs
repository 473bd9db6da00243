/*
 * Drives a zombie that chases the player with a NavMeshAgent, attacks and drains the Game
 * Manager's playerHealth while within stopping distance, and is recycled rather than destroyed
 * when killed. Each frame Update measures distance to the object named "Player"; ApplyDamage
 * lowers hp, and at zero it reports the kill, leaves a deadBody copy and calls Reposition, which
 * restores hp and moves the zombie to a spawn point.
 */
using System.Collections;
using UnityEngine;

public class EnemyAI : MonoBehaviour {
	private bool isAttackAnimChange;
	/// <summary>
	/// Attack selector: 1 plays "attack1", 2 plays "attack2"; the timer coroutines flip it back and
	/// forth.
	/// </summary>
	private float animType;
	public Transform CameraEffects;
	public	int ZombieState;
	public Transform hit;
	public AudioClip[] hitsound;
	public float hp = 100f;
	private Vector3 velocityDamage;
	public Transform myTransform; //this transform
	public float moveSpeed = 3f;
	public  float rotationSpeed = 3f;
	public float eatingPower = 2f;
	public static int isSlowMotion = 0;
	private float distance;
	public bool isDeath;
	public bool runningState;
	public float distanceFromTarget;
	/// <summary>
	/// Static, so hits from every zombie add to one counter, and any kill resets it to 0.
	/// </summary>
	public static int bullet;
	public bool isBulletHit;
	public Transform Player;
	private NavMeshAgent agent;
	private GameObject SpawningPoints;
	public GameObject deadBody;
	private int spawnPointIndex;
	private Manager gameManager;
	// Use this for initialization
	private void Start () {
		animType = 1.0f;
		agent = gameObject.GetComponent <NavMeshAgent> ();
		gameManager=GameObject.Find("Game Manager").GetComponent<Manager>();
	}	
	private void Update()
	{
		distance = Vector3.Distance (transform.position,  GameObject.Find ("Player").transform.position);			
		if(agent.enabled)
			agent.SetDestination (GameObject.Find ("Player").transform.position);
		if(!isDeath && Controllergame.resume)
		{
			// In range the agent is switched off so the zombie stands still while attacking;
			// leaving range turns it back on.
			if (distance <= agent.stoppingDistance) {
				agent.enabled = false;												
				if(animType==1f){
					agent.enabled=false;
					myTransform.LookAt (GameObject.Find ("Player").transform.position);
					myTransform.animation.CrossFade ("attack1");
					StartCoroutine (WaitASec (1.0f));
				}else if(animType==2f){
					agent.enabled=false;
					myTransform.rotation = Quaternion.Slerp (myTransform.rotation, Quaternion.LookRotation(Player.position - myTransform.position), rotationSpeed * Time.deltaTime);
					myTransform.animation.CrossFade("attack2");
					StartCoroutine (WaitASecAfterAttackTwo (1f));
				}
				// Drains eatingPower per second, e.g. 2 × 0.02 s frame = 0.04 per frame; draining
				// stops once health is below 5.
				if( gameManager.playerHealth >= 5.0f){
					gameManager.playerHealth = gameManager.playerHealth - eatingPower * Time.deltaTime;
				}
				
			} else {
				agent.enabled=true;
				if(gameObject.name=="FatZombiePrefab"){myTransform.animation.CrossFade ("walk");}
				else if (gameObject.name == "FemaleZombiePrefab") {myTransform.animation.CrossFade ("run");} 
				else if (gameObject.name == "FemaleZombie") {myTransform.animation.CrossFade ("shamble");} 
				else if (gameObject.name == "MaleZombiePrefab") {myTransform.animation.CrossFade ("shamble");}
			}	
		}
	}
	public void ApplyDamage (float damage)
	{
		isBulletHit = true;
		bullet++;
		// Extra hits on an already-dead zombie still count in bullet but change nothing else.
		if (hp <= 0) {
			return;	
		}
		hp -= damage;
		// Example: hp 100 taking 40 per hit goes 60, 20, −20, and the third hit counts as the
		// kill.
		if (hp <= 0f) {
			GameObject.Find("Game Manager").SendMessage("CalculateDeadZombies",1);
			bullet=0;
			isDeath=true;
			Instantiate (deadBody,gameObject.transform.position, gameObject.transform.rotation);
			Reposition ();
			myTransform.LookAt (GameObject.Find ("Player").transform.position);
		}
	}
	//repositioning zombie to another spawn point
	void Reposition(){	
		hp = 100;
		isDeath = false;
		// Prefab name picks base index 0–3; an unmatched name keeps the previous index.
		if(gameObject.name=="FatZombiePrefab"){spawnPointIndex=0;}
		else if(gameObject.name=="FemaleZombiePrefab"){spawnPointIndex = 1;}
		else if(gameObject.name=="MaleZombiePrefab"){spawnPointIndex = 2;}
		else if(gameObject.name=="FemaleZombie"){spawnPointIndex = 3;}

		if (PlayerPrefs.GetInt ("LevelNumber") == 1) {

		} else if (PlayerPrefs.GetInt ("LevelNumber") == 2) {
			// Levels 2–8 use the second group of points, e.g. MaleZombiePrefab on level 3 goes to
			// "SpawnPoint6"; other levels use 0–3.
			spawnPointIndex=spawnPointIndex+4;
		} else if (PlayerPrefs.GetInt ("LevelNumber") == 3) {
			spawnPointIndex=spawnPointIndex+4;
		} else if (PlayerPrefs.GetInt ("LevelNumber") == 4) {
			spawnPointIndex=spawnPointIndex+4;
		} else if (PlayerPrefs.GetInt ("LevelNumber") == 5) {
			spawnPointIndex=spawnPointIndex+4;
		} else if (PlayerPrefs.GetInt ("LevelNumber") == 6) {
			spawnPointIndex=spawnPointIndex+4;
		} else if (PlayerPrefs.GetInt ("LevelNumber") == 7) {
			spawnPointIndex=spawnPointIndex+4;
		} else if (PlayerPrefs.GetInt ("LevelNumber") == 8) {
			spawnPointIndex=spawnPointIndex+4;
		}

		transform.position = GameObject.Find ("SpawnPoint" + spawnPointIndex).transform.position;
		StartCoroutine(waitAndRun());
	}
	
	private IEnumerator Wait(float wait){
		yield return new WaitForSeconds(wait);
	}
	private IEnumerator WaitASec(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		animType = 2.0f;
	}
	private IEnumerator WaitASecAfterAttackTwo(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		animType = 1.0f;
	}
	private IEnumerator waitAndRun()
	{
	
		yield return new WaitForSeconds(2.5f);
		
		// Runs once, turning only a 5 × deltaTime fraction of the way toward the player.
		myTransform.rotation=Quaternion.Slerp (myTransform.rotation,Quaternion.LookRotation(GameObject.Find("Player").transform.position - myTransform.position), 5f*Time.deltaTime);
	}
}
