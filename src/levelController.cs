/*
 * Tracks a level's mission state: delivery and bomb counts, which target object is active, and a
 * progress bar. MoveBehaviour calls its update methods when the player delivers or defuses, and
 * each call activates the next child target. A check repeating every 2 seconds calls showWinpanel
 * once both mission flags are false.
 */
using UnityEngine;
using UnityEngine.UI;


public class levelController : MonoBehaviour {

	private const string levelToLoadPreferences = "letoloPrefs";
	public GameObject gameplayController;
	public GameObject deliveryGameObjects;
	public GameObject bombGameObjects;
	int deliveryGameobjectsCounter;
	int bombGameobjectsCounter;
	public GameObject replacementBodies;
	int repbody;

	public bool deliveryMission;
	public bool bombMission;
	public bool waterMission;
	public Image progressBarImage;
	public int deliveryThings;
	public int BombThings;
	public GameObject destinationPosition;
	int deliverablethingsforprogress;
	float progress;
	// Use this for initialization
	void Start () {
		// Keeps the starting delivery count so that progress can be computed as the count shrinks.
		deliverablethingsforprogress = deliveryThings;
		progressBarImage = GameObject.FindGameObjectWithTag ("Progressbar").gameObject.GetComponent<Image> ();
		gameplayController = GameObject.FindGameObjectWithTag ("GameController");
		InvokeRepeating ("checkingWinningConditions", 2.0f, 2.0f);

		// On level 9 the first delivery stays hidden until every bomb is defused; updateBombThings
		// then shows it.
		if (PlayerPrefs.GetInt (levelToLoadPreferences) != 9) {

			if (waterMission) {
				replacementBodies.gameObject.transform.GetChild (0).gameObject.SetActive (true);
			} else {
				deliveryGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}
		}


		if (bombMission) {
			
			bombGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);
		}




	}

	// Update is called once per frame
	void Update () {
	
	}

	void checkingWinningConditions()
	{
	
		if (deliveryMission == false && bombMission == false) {
			// Cancelled before the win panel is shown, so the panel opens only once.
			CancelInvoke ("checkingWinningConditions");
			gameplayController.gameObject.GetComponent<gameplayController> ().showWinpanel ();
		}
	}

	public void bombDiffused()
	{

		bombMission = false;
	}

	public void showDestination()
	{
		destinationPosition.SetActive (true);
	}

	public void updateDeliveryThings()
	{
	
		deliveryThings -= 1;

		if (deliveryThings <= 0) {
			deliveryMission = false;
		} else {

			if (waterMission) {

				replacementBodies.gameObject.transform.GetChild (repbody).gameObject.SetActive (true);


			} else {
				deliveryGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}


		}

		// This is the delivered share of the starting count. With 3 deliveries, one done leaves 2,
		// which puts 1/3 on the bar.
		int tobar = deliverablethingsforprogress - deliveryThings;
		progress = (float)tobar / deliverablethingsforprogress;
		progressBarImage.fillAmount = progress;

	}

	public void updateBombThings()
	{
		BombThings -= 1;

		if (BombThings <= 0) {
			bombMission = false;

			if (PlayerPrefs.GetInt (levelToLoadPreferences) == 9) {
				deliveryGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}

		} else {

			// More bombs remain, so the next bomb child is activated.
			bombGameObjects.gameObject.transform.GetChild (bombGameobjectsCounter + 1).gameObject.SetActive (true);
			Debug.Log (bombGameObjects.gameObject.transform.GetChild (bombGameobjectsCounter + 1).gameObject.name);
		}
	}

	public void turnOnDeadBody()
	{
	
		// MoveBehaviour calls this after a replacement body is touched, and it reactivates the
		// first delivery child.
		deliveryGameObjects.gameObject.transform.GetChild (0).gameObject.SetActive (true);
	}
}
