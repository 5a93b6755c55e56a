/*
 * Drives the main menu. It restores sound and music buttons from preferences, reveals animated
 * buttons one at a time, routes button clicks by GameObject name, selects levels by raycasting
 * taps onto numbered colliders, and loads the Demo scene asynchronously behind a progress bar.
 * Level unlocks are stored as string preferences keyed by level number with value "Unlock", and
 * locked levels are unlocked through a rewarded video from ADManager. The music and sound keys are
 * shared with soundmusicManager, where 1 means muted and the default 0 means playing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class mainmenuUI : MonoBehaviour
{

    //----player preferances
    const string levelToLoadPreferences = "letoloPrefs";
    const string unlockedLevelsPreferences = "unloprefs";
    const string coinsPreferences = "coinsPrefs";
    const string musicPreference = "muprefs";
    const string soundPreference = "soprefs";
    //-----------

    int selectedLevelNumber = 1;

    /// <summary>
    /// Overwritten in Start by a lookup of an active object named "ads", which gives null if none
    /// exists.
    /// </summary>
    public GameObject addsGameObject;
    public GameObject buttonClickSound;
    public GameObject mainMenuPanel, settingsPanel, levelSelectionPanel, touchSwipePanel,
                      exitPanel, loadingPanel;
    public GameObject[] soundButtons, musicButtons, levelsgameObjects;
    public Text[] coinsText;
    public GameObject[] animatButtons;
    public Text selectedLevel;
    AsyncOperation async;
    public Image loadimg;
    public GameObject GameObjectbackgroundAudioGameobject;

    Vector2 startingTouchPosition;
    Vector2 movingTouchPosition;
    Vector2 endingTouchPosition;
    float distance;


    // Use this for initialization
    void Start()
    {
        // Level 1 is unlocked on every start, so at least one level is always playable.
        PlayerPrefs.SetString("1", "Unlock");
        addsGameObject = GameObject.Find("ads");
        
        soundFuncStart();
        Time.timeScale = 1.0f;
        //--------when game first install---------
        if (PlayerPrefs.GetInt(unlockedLevelsPreferences) == 0)
        {
            // Reached on first install, while the stored value is still the default 0.
            PlayerPrefs.SetInt(unlockedLevelsPreferences, 1);
        }
        
        selectedLevel.text = "关卡 " + selectedLevelNumber;
        levelsUnlockingSystem();
        if (i == 0)
        {
            i = 10;
        }
        // After 0.5 seconds one button appears every 0.2 seconds; with four buttons they show at
        // 0.5, 0.7, 0.9 and 1.1 seconds, and the repeat is cancelled at 1.3.
        InvokeRepeating("displayButtons", 0.5f, 0.2f);
       
    }

    /// <summary>
    /// Index 0 is the button shown while a setting is 0, and index 1 while it is 1. Only music also
    /// mutes the background audio here; click-sound muting is applied only by the soundon and
    /// soundoff cases.
    /// </summary>
    void soundFuncStart()
    {
        if (PlayerPrefs.GetInt(soundPreference) == 0)
        {
            soundButtons[0].SetActive(true);
            soundButtons[1].SetActive(false);
        }
        else
        {
            soundButtons[0].SetActive(false);
            soundButtons[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt(musicPreference) == 0)
        {
            musicButtons[0].SetActive(true);
            musicButtons[1].SetActive(false);
            GameObjectbackgroundAudioGameobject.gameObject.GetComponent<AudioSource>().mute = false;
        }
        else
        {
            musicButtons[0].SetActive(false);
            musicButtons[1].SetActive(true);
            GameObjectbackgroundAudioGameobject.gameObject.GetComponent<AudioSource>().mute = true;
        }
    }


    int playbuttons = 0;
    void displayButtons()
    {
        if (playbuttons < animatButtons.Length)
        {
            animatButtons[playbuttons].SetActive(true);
            playbuttons++;
        }
        else
        {
            CancelInvoke("displayButtons");
        }
    }


    /// <summary>
    /// Level taps are polled every frame, whichever panel is showing.
    /// </summary>
    void Update()
    {
        getLevelButtonClick();
    }

    /// <summary>
    /// Dispatches on the clicked Button's GameObject name; the click sound plays first for every
    /// name, and unmatched names do nothing more. The play, settings and more buttons need an
    /// Animation component.
    /// </summary>
    public void mainMenuButtonClick(Button B)
    {
        //if there is a sound manager use this code for playing sound
        
        buttonClickSound.gameObject.GetComponent<AudioSource>().Play();
        //switch statement for the button click

         switch (B.name)
        {
            case "play":
                // Requests an interstitial half a second later through ADManager's Update, still
                // subject to its cooldown.
                ADManager._instance.DelayShowInsert(0.5f);
                //play animation for the button
                B.gameObject.GetComponent<Animation>().Play();
                //disble and enable panels
                mainMenuPanel.SetActive(false);
                levelSelectionPanel.SetActive(true);
                touchSwipePanel.SetActive(true);
                break;

            case "settings":
                ADManager._instance.DelayShowInsert(0.5f);
                //play animation for the button
                B.gameObject.GetComponent<Animation>().Play();
                //open setting panel
                settingsPanel.SetActive(true);
                break;

            case "closesettings":
                //close setting panel
                
                settingsPanel.SetActive(false);
                break;

            case "exit":
                //show exit panel
                exitPanel.SetActive(true);
                break;

            case "rateus":
                break;

            case "more":
                B.gameObject.GetComponent<Animation>().Play();
                break;

            case "exityes":
                //close the game
                Application.Quit();
                break;

            case "exitno":
                //close exit panel
                exitPanel.SetActive(false);
                break;

            case "levelback":
                //close level selection panel and open main menu panel
                touchSwipePanel.SetActive(false);
                mainMenuPanel.SetActive(true);
                levelSelectionPanel.SetActive(false);
                break;

            case "levelplay":
                //load level
                levelSelectionPanel.SetActive(false);
                // Stores the selection before loading, so level 1 is stored if nothing was tapped.
                PlayerPrefs.SetInt(levelToLoadPreferences, selectedLevelNumber);
                loadingPanel.SetActive(true);
                StartCoroutine(LevelCoroutine("Demo"));
                break;

            case "soundon":
                soundButtons[0].SetActive(false);
                soundButtons[1].SetActive(true);
                // The soundon button mutes clicks and stores 1; soundoff stores 0 and unmutes,
                // matching the 1-means-muted convention in soundFuncStart.
                PlayerPrefs.SetInt(soundPreference, 1);
                buttonClickSound.gameObject.GetComponent<AudioSource>().mute = true;
                break;

            case "soundoff":
                soundButtons[0].SetActive(true);
                soundButtons[1].SetActive(false);
                PlayerPrefs.SetInt(soundPreference, 0);
                buttonClickSound.gameObject.GetComponent<AudioSource>().mute = false;
                break;

            case "musicon":
                musicButtons[0].SetActive(false);
                musicButtons[1].SetActive(true);
                PlayerPrefs.SetInt(musicPreference, 1);
                //mute background music
                GameObjectbackgroundAudioGameobject.gameObject.GetComponent<AudioSource>().mute = true;
                break;

            case "musicoff":
                musicButtons[0].SetActive(true);
                musicButtons[1].SetActive(false);
                PlayerPrefs.SetInt(musicPreference, 0);
                //play background music
                GameObjectbackgroundAudioGameobject.gameObject.GetComponent<AudioSource>().mute = false;
                break;

        }
    }

    /// <summary>
    /// Level i+1 maps to array index i; this only reveals unlocked levels and never relocks one.
    /// </summary>
    public void levelsUnlockingSystem()
    {
        for (int i = 0; i < levelsgameObjects.Length; i++)
        {
            if (PlayerPrefs.GetString((i + 1).ToString()) == "Unlock")
            {
                levelsgameObjects[i].gameObject.transform.Find("Text").gameObject.SetActive(true);
                levelsgameObjects[i].gameObject.transform.Find("lock").gameObject.SetActive(false);
            }
        }
    }
    public static int i = 0;
    public void DelayShowBtn(GameObject g)
    {
        // Forwarded to the persistent ADManager, which activates g after two seconds.
        ADManager._instance.DelayShowBtn(g);
    }

    public void storePanelButtonClick(Button B)
    {
    }


    /// <summary>
    /// allowSceneActivation is true, so the scene activates as soon as it loads. The bar ignores
    /// real progress and moves 15% of the remaining distance each frame: 0.01, then 0.1585, then
    /// about 0.2847.
    /// </summary>
    IEnumerator LevelCoroutine(string levelToLoad)
    {
        async = SceneManager.LoadSceneAsync(levelToLoad);
        async.allowSceneActivation = true;
        float perc = 0.01f;
        while (!async.isDone)
        {
            yield return null;
            perc = Mathf.Lerp(perc, 1f, 0.15f);
            loadimg.fillAmount = perc;

        }
    }


    /// <summary>
    /// Uses a 3D physics raycast from the main camera, so levels need 3D colliders named with their
    /// number; a hit on any collider whose name is not an integer makes Convert.ToInt32 throw
    /// FormatException.
    /// </summary>
    void getLevelButtonClick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //play animation while button was clicked
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider != null)
                {
                    int tappedLevelNumber = System.Convert.ToInt32(hit.collider.name);
                    // A tap on an unlocked level selects it, plays its Animation, updates the
                    // label and stores it as the level to load.
                    if (PlayerPrefs.GetString(tappedLevelNumber.ToString()) == "Unlock")
                    {
                        selectedLevelNumber = tappedLevelNumber;
                        hit.collider.gameObject.transform.GetComponent<Animation>().Play();
                        selectedLevel.text = "关卡 " + selectedLevelNumber;
                        PlayerPrefs.SetInt(levelToLoadPreferences, selectedLevelNumber);
                    }
                    else
                    {
                       
                        // A locked level is unlocked only from the video success callback, and
                        // stays unselected until it is tapped again.
                        ADManager._instance.showVideo(()=> {
                            // The lambda captures tappedLevelNumber, so the reward unlocks the
                            // level that was tapped, and levelsUnlockingSystem then reveals it.
                            PlayerPrefs.SetString(tappedLevelNumber.ToString(), "Unlock");
                            levelsUnlockingSystem();
                        });

                    }
                }
            }
        }
    }
}
