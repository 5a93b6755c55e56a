/*
 * Shows the current level's briefing one character every 0.05 seconds. When the text is complete
 * it asks ADManager for a delayed interstitial and the button, mutes the typing sound, and
 * destroys its own object, which also stops the repeating call.
 */
using UnityEngine;
using UnityEngine.UI;

public class brefingText : MonoBehaviour {
	private const string levelToLoadPreferences = "letoloPrefs";
	public string[] MissionStatements;
	string   brefingtext;
	public Text   brefingTextGameObject;
	string tempString;
	int i;
	public GameObject typingsound;
	// Use this for initialization
	void Start () {

		// Levels count from 1, so level 1 reads MissionStatements[0].
		brefingtext = MissionStatements[PlayerPrefs.GetInt (levelToLoadPreferences) - 1];




		InvokeRepeating ("getBrefingStringText",0.05f, 0.05f);



	}

	// Update is called once per frame
	void Update () {
	
	}
	public void stopTypingSound()
	{

		typingsound.gameObject.GetComponent<AudioSource> ().mute = true;
	}

	public GameObject showBtn;
	public void getBrefingStringText()
	{
		if (i < brefingtext.Length)
		{
			tempString = tempString + brefingtext[i];
			i++;
			brefingTextGameObject.text = tempString;
		}
		else
		{
			ADManager._instance.DelayShowInsert(0.5f);
			ADManager._instance.DelayShowBtn(showBtn);
			typingsound.gameObject.GetComponent<AudioSource> ().mute = true;
			Destroy (this.gameObject);
		}


	}

	void OnDestroy()
	{
		Invoke ("t",1.0f);
	}

	void t()
	{
		Debug.Log (0);
		if (!showBtn) {
			Debug.Log (0);

		}

	}
}
