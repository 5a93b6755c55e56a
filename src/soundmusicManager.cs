using UnityEngine;

public class soundmusicManager : MonoBehaviour {

	//----player preferances
	const string soundMusicExitPreference = "somuexprefs";
	const string musicPreference = "muprefs";
	const string soundPreference = "soprefs";
	//-----------

	// Use this for initialization
	void Start () 
	{
		// The exit flag is reset on each start, so a mute forced by it lasts only until the next
		// load.
		PlayerPrefs.SetInt(soundMusicExitPreference, 0);
		//play background music
		if(PlayerPrefs.GetInt(musicPreference) == 1)
		{
			//mute background music
			gameObject.GetComponent<AudioSource>().mute = true;
		}
		else
		{
			//play background music
			gameObject.GetComponent<AudioSource>().mute = false;
		}
	}

	/// <summary>
	/// Polls the exit flag on each physics step; it can only mute, never unmute.
	/// </summary>
	void FixedUpdate()
	{
		if(PlayerPrefs.GetInt(soundMusicExitPreference) == 1)
		{
			gameObject.GetComponent<AudioSource>().mute = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
