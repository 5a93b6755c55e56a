using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class DemoScript : MonoBehaviour {

    public GameObject loadingPanel;         //loading panel to pop out on clicking the skip button

    public GameObject buttonClickSound;     //button click sound to play on clicking the skip button

    private AsyncOperation async;           //asyncronous operation of loading levels

    public Image loadimg;                   //loading bar image

    public GameObject brefingTextGameObject;        //mission statement gameobject to reference the audio type writer sound clip to stop

    private const string levelToLoadPreferences = "letoloPrefs";    //prefernce identifier for loading the level

    public GameObject[] levels;         //array of all the levels/demos to fetch one from the preferences system of one during the scene awake and pop out on the skip button click

	// Use this for initialization
	void Awake () {
        // The stored id is 1-based, so id 1 opens levels[0]; it must lie between 1 and
        // levels.Length for this lookup to succeed.
        levels[PlayerPrefs.GetInt(levelToLoadPreferences) - 1].gameObject.SetActive(true);  //retrieving the current demo afer grabbing the 
                                                                                            //id from the playerprefs the activate it

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void skip()      //method called on skip button click
    {

        // Any exception from stopping the typing sound is swallowed, so the click sound and the
        // loading still run.
        try
        {
            brefingTextGameObject.gameObject.GetComponent<brefingText>().stopTypingSound();     //stopping the audio type writer sound clip
        }
        catch { }
        buttonClickSound.gameObject.GetComponent<AudioSource>().Play();         //playing the button click sound effect
        loadingPanel.SetActive(true);       //activating the current loading panel
        StartCoroutine(LevelCoroutine("gameplay"));     //loading the next level [ loads the first level from gameplay scene ]

    }

    IEnumerator LevelCoroutine(string levelToLoad)      //coroutine for loading the gameplay scene asyncronously
    {
        async = SceneManager.LoadSceneAsync(levelToLoad);
        // With activation allowed, the scene switches as soon as loading ends, which lets isDone
        // become true and ends the loop.
        async.allowSceneActivation = true;

        float perc = 0.01f;     //loading image percentage
        while (!async.isDone)
        {
            yield return null;
            // The bar closes 30% of the remaining gap each frame, whatever async.progress is:
            // 0.01, 0.307, 0.515, 0.66 and so on.
            perc = Mathf.Lerp(perc, 1.0f, 0.3f);        //interpolazation
            loadimg.fillAmount = perc;          //fills the loading bar with the sae value as the perc var for respresenting a working loading screen
        }
    }

}
