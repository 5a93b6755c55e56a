using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Default locomotion behaviour that also drives the mission triggers: carrying bodies or parcels,
/// defusing bombs, time pickups and warning text.
/// </summary>
public class MoveBehaviour : GenericBehaviour
{
	private const string flyingPrefs = "flprefs";
	private const string levelToLoadPreferences = "letoloPrefs";
	public float walkSpeed = 0.15f;                 // Default walk speed.
	public float runSpeed = 1.0f;                   // Default run speed.
	public float sprintSpeed = 2.0f;                // Default sprint speed.
	public float speedDampTime = 0.1f;              // Default damp time to change the animations based on current speed.
	public float jumpHeight = 1.0f;                 // Default jump height.
	public GameObject gameplayController;
	public GameObject levelController;
	public GameObject deadBodyGameobject;
	public GameObject deadBodyDestinationPoint;
	public GameObject blackPanel;
	private Transform deadbody;
	private float speed;                            // Moving speed.
	private int jumpBool;                           // Animator variable related to jumping.
	private int groundedBool;
	private bool run;                               // Should the player be running?
	private bool jump;                              // Should the player jump?
	public GameObject BP;
	private bool isPickedUp;
	bool pickingComplete;
	public GameObject bombTimerGameobject;
	public Image bomberTimerImage;
	// Initialise locomotion bools.
	void Start()
	{
		
		gameplayController= GameObject.FindGameObjectWithTag("GameController");
		// Set up player start position//
		gameObject.transform.position = GameObject.FindGameObjectWithTag("insp").transform.position;
		mapmarkers = GameObject.FindGameObjectWithTag("mmark");
		levelController= GameObject.FindGameObjectWithTag("levelcontroller");
		pickingComplete = false;
		jumpBool = Animator.StringToHash("Jump");
		groundedBool = Animator.StringToHash("Grounded");

		anim.SetBool (groundedBool, true);

		// Cleared at start so a carry flag left from an earlier run does not persist; it is set to
		// 1 on pickup and back to 0 on delivery.
		PlayerPrefs.SetInt (flyingPrefs, 0);

		// Subscribe and register this behaviour as the default behaviour.
		behaviourManager.SubscribeBehaviour (this);
		behaviourManager.RegisterDefaultBehaviour (this.behaviourCode);

	}
	void Update()
	{
		// Update player movement inputs.
		run = ControlFreak2.CF2Input.GetButton("Run");
		// Jump is latched here because button-down is only seen in Update, while the jump is
		// applied later in the fixed-step LocalFixedUpdate.
		if (ControlFreak2.CF2Input.GetButtonDown ("Jump"))
		{
			jump = true;
		}
	}

	// LocalFixedUpdate overrides the virtual function of the base class.
	public override void LocalFixedUpdate()
	{
		MovementManagement(behaviourManager.GetH, behaviourManager.GetV, run);
		JumpManagement();
	}

	// Handle the jumping mechanism.
	void JumpManagement()
	{
		if (anim.GetBool(jumpBool))
		{            // Check if the player is already jumping.
			// Check if the player is falling to end the jump.
			if (rbody.velocity.y < 0) 
			{
				jump = false;
				anim.SetBool(jumpBool, false); // Set jumping to false.
			}

		}
		if (jump && !anim.GetBool(jumpBool) && IsGrounded())
		{        // Check if player has pressed jump and if he's not already jumping in the air.
			anim.SetBool(jumpBool, true);                           // Set jumping to true.
			// The upward impulse is applied only while moving; a standing jump sets the animator
			// flag but adds no force.
			if (speed > 0.0f)
			{
				// The impulse scales with mass, so the jump height does not change with the
				// rigidbody's mass.
				rbody.AddForce(Vector3.up * jumpHeight * rbody.mass * 10, ForceMode.Impulse);
			}
		}


	}


	// Handle the movement of the character.
	void MovementManagement(float horizontal, float vertical, bool running)
	{
		// On ground, gravity is enabled.
		if (anim.GetBool(groundedBool))
		{
			rbody.useGravity = true;

		}

		// Call function that deals with player orientation.
		Rotating(horizontal, vertical);


		// Set proper speed.

		if (behaviourManager.IsMoving()) {
			if (behaviourManager.isSprinting ()) {
				speed = sprintSpeed;
			} else {


				if (running)
					speed = runSpeed;
				else {
					
					// While carrying, moving uses a fixed 0.8 speed in place of walkSpeed and
					// clears the standing-carry pose.
					if (!isPickedUp) {
						speed = walkSpeed;
					}
					else {

						anim.SetBool("PickStand", false);
						speed = 0.8f;
					}
				}
			}

		} else {
			// While carrying and idle, speed stays at 0.65 rather than 0, with the PickStand pose
			// set.
			if (isPickedUp) {
				speed = 0.65f;
				anim.SetBool ("PickStand", true);
			} else {
				speed = 0.0f;
			}
		}
		anim.SetFloat (speedFloat, speed, speedDampTime, Time.deltaTime);



	}

	void showBlackPanel()
	{
		blackPanel.gameObject.SetActive (true);
		blackPanel.gameObject.GetComponent<Animation> ().Play ("blackscreen");

	}

	void hideBlackPanel()
	{
		blackPanel.gameObject.SetActive (false);

	}

	void OnTriggerEnter(Collider C)
	{

		if (C.gameObject.tag == "missionsp") {

			PlayerPrefs.SetInt (flyingPrefs, 1);

			// The trigger is a child of the object to carry, so its parent is what gets picked up;
			// the trigger is destroyed so it cannot fire again.
			deadbody = C.transform.parent;
			this.levelController.gameObject.GetComponent<levelController> ().showDestination ();
			isPickedUp = true;
			showBlackPanel();
			Destroy(C.gameObject);
			// The one-second delay lets the black panel animation cover the moment the body is
			// snapped onto the carry point.
			Invoke ("pickUpDeadBody", 1.0f);

		}

		if (C.gameObject.tag == "missionep") {
			PlayerPrefs.SetInt (flyingPrefs, 0);

			this.gameplayController.gameObject.GetComponent<gameplayController> ().playfootstepsSound ();
			isPickedUp = false;

			// Level 1 is a parcel delivery, so it shows a different message from the other levels.
			if (PlayerPrefs.GetInt (levelToLoadPreferences) == 1) {

				bombDiffusedText.gameObject.GetComponent<Text> ().text = "包裹已送达";
			} else{
				bombDiffusedText.gameObject.GetComponent<Text> ().text = "干得漂亮";
			}

		
			bombDiffusedText.gameObject.SetActive (true);
			Invoke ("hideBombDiffusedText",1.0f);

			showBlackPanel();
			C.gameObject.SetActive (false);
			mapmarkers.transform.GetChild (0).gameObject.SetActive (false);
			// pickupCompletion destroys deadbody, so this trigger must follow a missionsp pickup
			// or deadbody stays unset.
			Invoke ("pickupCompletion", 1.0f);
		}

		if (C.gameObject.tag == "bomb")
		{
			bombTimerGameobject.gameObject.SetActive (true);
			// Entering a bomb zone always restarts the defuse fill from zero; progress is not kept
			// between visits.
			bomberTimerImage.fillAmount = 0.0f;
		}

		if (C.gameObject.tag == "repBody")
		{
			showBlackPanel();
			Destroy(C.gameObject);
			Invoke ("turnOnDeadBody", 0.1f);
		}

		if (C.gameObject.tag == "GameOver")
		{
			
			this.gameplayController.gameObject.GetComponent<gameplayController> ().showLosepanel ();

		}

		if (C.gameObject.tag == "Warning")
		{
			showBlackPanel ();
		
			bombDiffusedText.gameObject.GetComponent<Text> ().text = "时间不多了，拯救人们！";
			bombDiffusedText.gameObject.SetActive (true);
			Invoke ("hideBombDiffusedText",1.0f);
			Invoke ("hideBlackPanel",1.0f);
		}

		if (C.gameObject.tag == "timekit")
		{

			bombDiffusedText.gameObject.GetComponent<Text> ().text = "时间++";
			bombDiffusedText.gameObject.SetActive (true);
			Invoke ("hideBombDiffusedText",1.0f);
			gameplayController.gameObject.GetComponent<gameplayController> ().addingTime();
			Destroy(C.gameObject);
		}


	}

	void turnOnDeadBody()
	{
		this.levelController.gameObject.GetComponent<levelController> ().turnOnDeadBody ();

	}

	public GameObject mapmarkers; 
	void OnTriggerStay(Collider C)
	{
		if (C.gameObject.tag == "bomb")
		{

			// The fill rises by 0.5 per second while inside the trigger, so a defuse takes about 2
			// seconds of staying in the zone.
			if (bomberTimerImage.fillAmount >= 1)
			{
				bombTimerGameobject.gameObject.SetActive (false);
				Destroy(C.gameObject);
				this.levelController.gameObject.GetComponent<levelController> ().updateBombThings ();
				bombDiffusedText.gameObject.GetComponent<Text> ().text = "炸弹已拆除";
				bombDiffusedText.gameObject.SetActive (true);
				Invoke ("hideBombDiffusedText",1.0f);
			}
			else
			{
				bomberTimerImage.fillAmount += Time.deltaTime * 0.5f;
			}

		}
	}

	void OnTriggerExit(Collider C)
	{
		if (C.gameObject.tag == "bomb")
		{
			bombTimerGameobject.gameObject.SetActive (false);
		}

	}

	public GameObject bombTextdiffused;
	public Text bombDiffusedText;

	void hideBombDiffusedText()
	{
		bombDiffusedText.gameObject.SetActive (false);
	}

	void stopPickingAnimation()
	{
		anim.SetBool ("PickStand", true);
		anim.SetBool ("Pick", true);

		
	}

	 void pickUpDeadBody(){

		// Parenting to the destination point makes the body follow the player for as long as it is
		// carried.
		deadbody.transform.parent = deadBodyDestinationPoint.transform;
		deadbody.transform.position = deadBodyDestinationPoint.transform.position;
		deadbody.transform.rotation = deadBodyDestinationPoint.transform.rotation;
		anim.SetBool ("PickStand", false);
		hideBlackPanel ();
		// The panel colour is set to fully transparent after hiding it.
		blackPanel.gameObject.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);

	}

	void pickupCompletion()
	{

		anim.SetBool ("PickStand", false);
		Destroy (deadbody.gameObject);
		this.levelController.gameObject.GetComponent<levelController> ().updateDeliveryThings ();
		hideBlackPanel ();
		blackPanel.gameObject.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);
	}

	// Rotate the player to match correct orientation, according to camera and key pressed.
	Vector3 Rotating(float horizontal, float vertical)
	{
	
		// Get camera forward direction, without vertical component.
		Vector3 forward = behaviourManager.playerCamera.TransformDirection (Vector3.forward);
	

		// Player is moving on ground, Y component of camera facing is not relevant.
		forward.y = 0.0f;
		// Normalising after dropping Y keeps the speed the same when the camera pitches up or
		// down.
		forward = forward.normalized;



		// Calculate target direction based on camera forward and direction key.
		Vector3 right = new Vector3 (forward.z, 0, -forward.x);
		Vector3 targetDirection;

		targetDirection = forward * vertical + right * horizontal;

		// Lerp current direction to calculated target direction.
		if ((behaviourManager.IsMoving ()) && targetDirection != Vector3.zero) {
			Quaternion targetRotation = Quaternion.LookRotation (targetDirection);

			Quaternion newRotation = Quaternion.Slerp (rbody.rotation, targetRotation, behaviourManager.turnSmoothing * Time.deltaTime);
			rbody.MoveRotation (newRotation);

			behaviourManager.SetLastDirection (targetDirection);

		}
	

		// Repositioning.
		if (!(Mathf.Abs (horizontal) > 0.9 || Mathf.Abs (vertical) > 0.9)) {
			behaviourManager.Repositioning ();
		}

		return targetDirection;
	}
}
