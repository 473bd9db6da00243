using UnityEngine;

public class MapView : MonoBehaviour {
	// The hunting level picked on the level map, 0 to 11.
	public static int cur_level;
}
