/*
 * Runs one play session. It instantiates the prefab for the level stored in letoloPrefs, counts
 * down that level's time limit on a fill image, and opens the win or lose panel. Pause, resume,
 * replay, next and revive buttons all go through gamePlayButtonClicks, which picks a case by
 * button name. The winLoseChecker flag stops the countdown once either panel is shown, and a
 * rewarded video clears it again. Progress, unlocks and an ad counter are kept in PlayerPrefs,
 * where other scenes and the level prefabs read them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class gameplayController : MonoBehaviour
{

	private const string soundMusicExitPreference = "somuexprefs";
	private const string levelToLoadPreferences = "letoloPrefs";
	private const string unlockedLevelsPreferences = "unloprefs";
	private const string coinsPreferences = "coinsPrefs";
	private const string rewardedVideoPrefs = "reviprefs";
	private const string soundPreference = "soprefs";
	private const string adsCounterPrefs = "adscoprefs";
	public GameObject loadedLevelGameObject; 
	public GameObject buttonClickSound;
	public GameObject buzzerSound;

	public GameObject loadingPanel;
	public GameObject winPanelGameobject;
	public GameObject losePanelGameobject;
	public GameObject pausePanelGameobject;
	public GameObject novideoPanelGameobject;
	bool winLoseChecker;
	public GameObject[] levelsPrefabs;
	public Image timerImage; 
	public float[] levelTimers; 
	public float currentLevelTimer;
	public float timeCalculator; 
	GameObject resumeBtn;
	float timer;
	public GameObject[] tutorialImages;
	int tutorialindex = 0;
	public GameObject footstepsAudioGameobject;
	// Use this for initialization
	void Awake () {

		// A stored 0 means no level was chosen yet, so play starts at level 1. Every later lookup
		// subtracts 1 to index the arrays.
		if (PlayerPrefs.GetInt (levelToLoadPreferences) == 0) {
			PlayerPrefs.SetInt (levelToLoadPreferences, 1);
		}
		// instantiate level base on progress
		loadedLevelGameObject = Instantiate (levelsPrefabs [PlayerPrefs.GetInt (levelToLoadPreferences) - 1]);

        	if (PlayerPrefs.GetInt (levelToLoadPreferences) == 1) {
		Invoke ("showTutorial", 2.0f);
		}
		// The resume button is the third child of the pause panel's Image child. It stays hidden
		// until two unscaled seconds have passed after pausing.
		resumeBtn = pausePanelGameobject.transform.Find ("Image").GetChild (2).gameObject;

		// -1 marks the pause delay as idle; 0 or above means it is counting.
		timer = -1;
	}

	/// <summary>
	/// Each tutorial image stays up 4 seconds, then plays its animation, and is hidden a second
	/// later. The next image then starts, until the array runs out.
	/// </summary>
	void showTutorial(){
		tutorialImages [tutorialindex].SetActive (true);
		Invoke ("playAnimationTutorial", 4.0f);
	}
	void playAnimationTutorial()
	{
		tutorialImages [tutorialindex].gameObject.GetComponent<Animation>().Play();
		Invoke ("playNextTutorial",1.0f);
	}
	void playNextTutorial()
	{
		tutorialImages [tutorialindex].SetActive (false);
		tutorialindex++;

		if (tutorialindex < tutorialImages.Length) {
			showTutorial ();
		}
	}


	GameObject addsGameObject;
	// Use this for initialization
	void Start () {

		PlayerPrefs.SetInt (soundMusicExitPreference, 0);
		addsGameObject = GameObject.Find ("ads");
		Time.timeScale = 1.0f;
	 	
		currentLevelTimer = levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1];

		buzzerSound.gameObject.GetComponent<AudioSource> ().mute = true;
	
	}
		
		// Update is called once per frame
		void Update () {
	
		if (winLoseChecker == false) {
			handlingTimer ();
		}

		// Unscaled time is needed because pausing sets timeScale to 0, which would freeze
		// Time.deltaTime.
		if(timer >= 0)
		{
			timer += Time.unscaledDeltaTime;
			if(timer >= 2.0f)
			{
				timer = -1;
				resumeBtn.SetActive (true);
			}
		}
	}

	void handlingTimer()
	{
		currentLevelTimer -= Time.deltaTime;
		// This is the fraction of the level's full time that is left. With a 120 second limit and
		// 18 seconds remaining it is 0.15, the point below which the buzzer is unmuted unless
		// sound is off.
		timeCalculator = currentLevelTimer / levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1];
		timerImage.fillAmount = timeCalculator;

		if (timeCalculator < 0.15) {
			if (PlayerPrefs.GetInt (soundPreference) == 0) {
				buzzerSound.gameObject.GetComponent<AudioSource> ().mute = false;
			}

		} else {
			buzzerSound.gameObject.GetComponent<AudioSource> ().mute = true;

		}

		// showLosepanel sets winLoseChecker, which stops further calls to this method, so the
		// panel opens only once.
		if (timeCalculator <= 0) {

	
			showLosepanel ();
		}
	}

	public void addingTime()
	{


		// Adds a fifth of the level limit, capped at the limit. A 120 second limit gives 24
		// seconds, so 110 seconds left becomes 120, not 134.
		float addingSeconds = levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1] / 5.0f;
		currentLevelTimer += addingSeconds;
		if (currentLevelTimer > levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1]) {

			currentLevelTimer = levelTimers [PlayerPrefs.GetInt (levelToLoadPreferences) - 1];
		}

	}

	public void gamePlayButtonClicks(Button B)
	{

		buttonClickSound.gameObject.GetComponent<AudioSource> ().Play ();

		switch (B.name) {

		case "home":
			loadingPanel.SetActive (true);
			Time.timeScale = 1.0f;
			StartCoroutine (LevelCoroutine ("mainmenu"));
			break;
		case "replay":
			loadingPanel.SetActive (true);
			Time.timeScale = 1.0f;
			StartCoroutine (LevelCoroutine ("Demo"));


			break;
		case "pause":
			ADManager._instance.DelayShowInsert(0.5f);
			timer = 0;
			Time.timeScale = 0.0f;
			pausePanelGameobject.SetActive (true);
			break;
		case "resume":
			Time.timeScale = 1.0f;
			resumeBtn.SetActive (false);
			pausePanelGameobject.SetActive (false);
			break;
	
		case "revive":
			PlayerPrefs.SetInt (rewardedVideoPrefs, 1);
			playUnityRewardedVideo ();
			break;
	
		case "closenovideo":
			novideoPanelGameobject.SetActive (false);
			break;
		case "next":
			loadingPanel.SetActive (true);
			Time.timeScale = 1.0f;
			// After level 10, play wraps back to level 1.
			if (PlayerPrefs.GetInt (levelToLoadPreferences) < 10) {
				PlayerPrefs.SetInt (levelToLoadPreferences, PlayerPrefs.GetInt (levelToLoadPreferences) + 1);
			} else {

				PlayerPrefs.SetInt (levelToLoadPreferences, 1);
			}


			StartCoroutine (LevelCoroutine ("Demo"));
			break;
		default:

			break;
		}


	
	}

	public void playvictorysound()
	{


		if (PlayerPrefs.GetInt (soundPreference) == 0) {

			this.gameObject.GetComponent<AudioSource> ().Play();


		} 

	
	}

	public void playfootstepsSound()
	{
		
		footstepsAudioGameobject.gameObject.GetComponent<AudioSource> ().Play ();

	}

	public void showWinpanel()
	{
		ADManager._instance.DelayShowInsert(0.5f);
		if (PlayerPrefs.GetInt (levelToLoadPreferences) < 10) {
			// Stores the next level number as a string key with the value Unlock.
			PlayerPrefs.SetString ((PlayerPrefs.GetInt (levelToLoadPreferences) + 1).ToString (), "Unlock");
		}

		playvictorysound ();
		winLoseChecker = true;
		PlayerPrefs.SetInt (soundMusicExitPreference, 1);

		// Cycles the ad counter through 0, 1, 2 and back to 0 across finished games.
		if (PlayerPrefs.GetInt (adsCounterPrefs) > 1) {
			PlayerPrefs.SetInt (adsCounterPrefs, 0);

		} else {
			PlayerPrefs.SetInt (adsCounterPrefs, PlayerPrefs.GetInt (adsCounterPrefs) + 1);


		}
			
		Debug.Log ("gamewin");

		// Unlocks one more level only when the level just won is the highest unlocked one, up to a
		// limit of 10.
		if (PlayerPrefs.GetInt (unlockedLevelsPreferences) == PlayerPrefs.GetInt (levelToLoadPreferences) && PlayerPrefs.GetInt (unlockedLevelsPreferences) < 10) {

			PlayerPrefs.SetInt (unlockedLevelsPreferences, PlayerPrefs.GetInt (unlockedLevelsPreferences) + 1);

		}
			
		winPanelGameobject.SetActive (true);

	}

	public void showLosepanel()
	{
		ADManager._instance.DelayShowInsert(0.5f);
		PlayerPrefs.SetInt (soundMusicExitPreference, 1);
		winLoseChecker = true;
		if (PlayerPrefs.GetInt (adsCounterPrefs) > 1) {
			PlayerPrefs.SetInt (adsCounterPrefs, 0);

		} else {
			PlayerPrefs.SetInt (adsCounterPrefs, PlayerPrefs.GetInt (adsCounterPrefs) + 1);


		}
		losePanelGameobject.SetActive (true);

	}

	public void playUnityRewardedVideo()
	{
		// If the video is watched, the lose panel closes, the countdown resumes and time is added.
		// Otherwise the no-video panel opens.
		ADManager._instance.showVideo (() => {
			losePanelGameobject.SetActive (false);
			winLoseChecker = false;
			addingTime ();
		}, () => {
			novideoPanelGameobject.SetActive (true);
		});
	}
	public Image loadimg;
	AsyncOperation async;
	IEnumerator LevelCoroutine(string levelToLoad)
	{

		async = SceneManager.LoadSceneAsync(levelToLoad);
		async.allowSceneActivation = true;

		float perc = 0.01f;
		while (!async.isDone)
		{

			yield return null;

			// The bar eases toward 1 each frame whatever the real load progress is: 0.01 becomes
			// about 0.16 after one frame.
			perc = Mathf.Lerp( perc,1.0f,0.15f);

			loadimg.fillAmount = perc;

		}

	}
}
