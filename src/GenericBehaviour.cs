using UnityEngine;

public abstract class GenericBehaviour : MonoBehaviour
{
    protected Rigidbody rbody;      //rigid body of the player
    protected Animator anim;        //animator of the player
    protected int speedFloat;       //run speed of the player in animation
    protected int WSpeedfloat;      //walk speed of the player in animation
    protected BasicBehaviour behaviourManager;      //states manager abd pointer to the originals and then base values are respected accordingly
    protected ThirdPersonOrbitCam camScript;        //the camera of the player
    protected int behaviourCode;        //behaviour code to check for the identification of each particular behaviour for an instance [ check basic for more ]
    protected bool canSprint;

    /// <summary>
    /// Expects an Animator, a Rigidbody, a BasicBehaviour and a Collider on this object, with
    /// BasicBehaviour.playerCamera already assigned.
    /// </summary>
    void Awake()        //setting up
    {
        anim = GetComponent<Animator>();        //animator of the current player model
        rbody = GetComponent<Rigidbody>();      //rigidbody of the current player
        behaviourManager = GetComponent<BasicBehaviour>();      //behaviour manager of the player
        camScript = behaviourManager.playerCamera.GetComponent<ThirdPersonOrbitCam>();      //orbit camera script of the player camera
        speedFloat = Animator.StringToHash("Speed");        //animator reference conversation from a string into the hash used during the time of the game
        WSpeedfloat = Animator.StringToHash("PWSpeed");     //animator walk speed reference followup as above ^
        // Subclasses clear this to block sprinting; AimBehaviour does so while aiming.
        canSprint = true;       //boolean definition fo rthe sprint capability of each one of the players classes
        // All instances of one subclass get the same code, and different subclasses normally get
        // different ones. Type hash codes aren't stable across runs, so they are not meant to be
        // stored.
        behaviourCode = GetType().GetHashCode();        //hash for the current state of the player to defined in the basic behaviours for managing each state as a second arguiment
        // Half the collider's world-space height, so a 2-unit-tall capsule gives 1.
        distToGround = GetComponent<Collider>().bounds.extents.y;       //from the collider of the player to track the state of grounding
    }

    public abstract void LocalFixedUpdate();       //just for open failry main inserts for each frame needed

    public int GetBehaviourCode()       //for follow up serving [ getter for the current state of the player class ]
    {
        return behaviourCode;
    }

    public bool AllowSprint()       //attirbute used to render a state for the question of isSprint 
    {
        return canSprint;
    }

    protected float distToGround;       //getting only the extents from the collider holded class of the player class

    private bool playerOnGround = false;        //grounding boolean check for each frame

    public bool IsGrounded()        //the getter for it
    {
        return playerOnGround;      //returns the playerOnGound var
    }

    protected virtual void OnCollisionEnter(Collision C)      //firing the event for the collision detected
    {
        // Grounding follows contact with Ground-tagged colliders. Leaving any one of them clears
        // the flag, even while another is still touched.
        if(C.gameObject.tag == "Ground")        //if collided with the lands
        {
            playerOnGround = true;      //playeropGround is true
        }
    }

    void OnCollisionExit(Collision C)       //firing the event for the collision detected
    {
        if(C.gameObject.tag == "Ground")        //if collided with a land
        {
            playerOnGround = false;     //playerOnGround is false
        }
    }
}
