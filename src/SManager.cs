/*
 * Mutes this object's AudioSource when the sound preference is 1, and mutes it for good once the
 * soundMusicExitPreference flag reads 1, which gameplayController sets when a win or lose panel
 * opens.
 */
using UnityEngine;

public class SManager : MonoBehaviour {


	private const string soundMusicExitPreference = "somuexprefs";
	private const string musicPreference = "muprefs";
	private const string soundPreference = "soprefs";
	// Use this for initialization
	void Start () {

		PlayerPrefs.SetInt (soundMusicExitPreference, 0);

		if (PlayerPrefs.GetInt (soundPreference) == 1) {

			this.gameObject.GetComponent<AudioSource> ().mute = true;
		} else {

			this.gameObject.GetComponent<AudioSource> ().mute = false;


		}
	}


	void FixedUpdate ()
	{
	
		if (PlayerPrefs.GetInt (soundMusicExitPreference) == 1) {
			this.gameObject.GetComponent<AudioSource> ().mute = true;


		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
