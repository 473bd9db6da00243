/*
 * MusicOn and MusicOff enable or disable this object's AudioSource component.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour {
	public static bool is_music_On = true;

	void MusicOn () {
		audio.enabled = true;
	}

	void MusicOff () {
		audio.enabled = false;
	}
}
