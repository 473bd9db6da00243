using UnityEngine;

public class Controllergame : MonoBehaviour {
	// True while the game runs, so zombies act.
	public static bool resume = true;
}
