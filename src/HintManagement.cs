using UnityEngine;

public class HintManagement : MonoBehaviour {

    private GameObject player;      //player game object to check if collided
    private bool used = false;      //indetification for used or not
    private ControlsTutorial manager;       //the messaging management script(tutorial pop in and out text script)
    public string message = string.Empty;       //the message to be shown in the tip tutorial text

	// Use this for initialization
	void Awake ()
    {
        // The player is looked up only once, so it must exist with the Player tag when this Awake
        // runs.
        player = GameObject.FindGameObjectWithTag("Player");    //assigning the player go by tag [Player]
        // Requires a ControlsTutorial on the direct parent.
        manager = transform.parent.GetComponent<ControlsTutorial>();    //assign the control tutorial comp in the parent (Controls Tutorial)
    }

    void OnTriggerEnter(Collider other)     //on collision tutorial drag tool box enter
    {
        if (other.gameObject == player && !used)    //if player collide the box and it's unused
        {
            manager.setShowMsg(true);       //show the tip text
            manager.setMessage(message);    //set the message
            used = true;        //to render it used
        }
        
    }

    void OnTriggerExit(Collider other)      //the tutorial drag exiting the collider
    {
        if (other.gameObject == player)     //if player [Hits] the collider
        {
            manager.setShowMsg(false);      //hide the message
            // Destroying the trigger once the player leaves means each hint shows at most once.
            Destroy(gameObject);        //dstroy the tutorial drag tools collider
        }
    }

}
