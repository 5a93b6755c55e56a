using UnityEngine;

using ControlFreak2;

public class FlyBehaviour : GenericBehaviour
{
    /*The variable names are self explanatory and well explained in the variables descriptions.
     * This script allows the player to fly after pressing the fly key( set in the input manager by default is q.
     * Then fly mode is activated until the q key is been pressed again.
     * 
     * The code is easy to understand and hopefully can be added in other games.
     * 
     * after the dependency mentioned in the scripts in this series is satisfied, this script will function correctly.
     * 
     * In this script, the player also rolls forward( think of an air dive) when 
     * the player is in fly mode and the horizontal of vertical movement keys are pressed.
     * 
     * To achieve this, the player will have to loose contact(parenting or physics) with the 
     * gimbal game object.The reason for that is because the script repositions the player when the horizontal and vertical 
     * axis are released(script in conjuctioon with the BasicBehaviour script).
     */

    private const string flyingPrefs = "flprefs";       //flyign preferences viah playerprefs for keeping the state of the action as a player's available action once the player was in the next level and on the prev level and without conflict
    int flyBool;        //flying animator bool identifier


    int groundedBool;       //boolean animaitve for the grounded key word as opposed
    bool fly = false;       //boolean invoker for activating the move action

    int pickflyBool;        //boolean animator for identifying to show flying on pick(just while picking up and going up)
    bool isPickedUp = false;        //boolean to identify if the object is picked up or no

    public float flySpeed = 4f;     //flying speed var
    float sprintFactor = 2f;        //sprinting factor of the sprint multiplier to affect the fly speed on sprint as a demonitor of running forward
    public float flyMaxVerticalAngle = 60;      //fly max vert [ mapping ] angle for the pivote root of the camera [raising and lowering capabilitied to be active and maped ]

    // Use this for initialization
    void Start()
    {
        flyBool = Animator.StringToHash("Fly");     //converting the animator ref from a string as a hash
        groundedBool = Animator.StringToHash("Grounded");       //converting the animator ref from a string as a hash
        pickflyBool = Animator.StringToHash("PickFly");     //converting the animator ref from a string as a hash
        behaviourManager.SubscribeBehaviour(this);  //re subscribing to the event function for updating frames
    }

    // Update is called once per frame
    void Update()
    {
        if (CF2Input.GetButtonDown("Fly"))      //if key down on the fly key press
        {
            // Each Fly press toggles flying, and gravity is turned off exactly when the toggle
            // turns fly on.
            fly = !fly;     //inverting the enabling-disabling ability
            rbody.useGravity = !fly;        //flip the gravity based on the invoker boolean [fly]

            if(fly == true)         //if fly per it's booleanization
            {
                behaviourManager.RegisterBehaviour(behaviourCode);      //register flying behaviorus
            }
            else
            {
                camScript.ResetTargetOffsets();     //resetting the cam based on the opposit of the invoker boolean [fly]
                behaviourManager.UnregisterBehaviour(behaviourCode);        //unregister flying behaviours
            }
        }
        // Once another behaviour becomes current, fly drops to false here, so the next Fly press
        // turns flying on again rather than off.
        fly = fly && behaviourManager.IsCurrentBehaviour(behaviourCode);        //keep flying only while this behaviour is the current behaviour

        // Grounded is set true every frame, whether flying or not.
        anim.SetBool(groundedBool, true);       //Setting up the animator boolean reference on toggling the groundedBool to be true [ animator knows how to identify and convert the action into a proper animation ]
        // The flag is read every frame. 1 selects the Fly animation, and 0 (also returned when the
        // key was never saved) selects PickFly. Any other value leaves both bools as they were.
        if (PlayerPrefs.GetInt(flyingPrefs) == 1)       //if the fly mode is activated then the first fly animation to be rendered and done
        {
            anim.SetBool(flyBool, fly);     //setting the animator bool representation of fly to be the var fly
            anim.SetBool(pickflyBool, false);       //setting the second but different animation to be off
        }
        else if (PlayerPrefs.GetInt(flyingPrefs) == 0)      //if picking fly is activated
        {
            anim.SetBool(flyBool, false);       //flipped
            anim.SetBool(pickflyBool, fly);     //flipped
        }
    }

    protected override void OnCollisionEnter(Collision C)      //collision detection function
    {
        if (C.gameObject.tag == "Ground")       //if collided with them grounds
        {
            base.OnCollisionEnter(C);
        }
    }

    public override void LocalFixedUpdate()     //updating the fixed frame relevent to the keys, axises, animator and values returned from them model
    {
        // Reapplied on every call, so these camera settings hold for as long as this behaviour
        // runs.
        camScript.SetMaxVerticalAngle(flyMaxVerticalAngle);     //updating the cam max vert angle for lookup and down
        camScript.SetYCamOffset(0);     //updating the cam settings for the y aspect of the cam

        FlyManagement(behaviourManager.GetH, behaviourManager.GetV);        //managing flying behaviour for a frame [ in conjunction with the y for rotating and taking the environment into account ]
    }

    //Behavior logic
    void FlyManagement(float horizontal, float vertical)        //managing flying behaviour
    {
        // Rotation and repositioning run even when fly is false; only the force depends on it.
        Vector3 direction = Rotating(horizontal, vertical);     //direction of the flying and referousal vector3

        if (fly == true)        //if flying then flying, else no flying, some how [:']
        {
            // Acceleration mode ignores mass, so flySpeed 4 gives 400 units/s², or 800 while
            // sprinting.
            rbody.AddForce(direction * flySpeed * 100 * (behaviourManager.isSprinting() ? sprintFactor : 1), ForceMode.Acceleration);      //add force in the flying direction as an acceleration, multiplied by the sprint factor while sprinting
        }
    }

    //Rotating player to move forward of the current camera transformed view position
    Vector3 Rotating(float horizontal, float vertical)      //rotating the player instantiating in order to look forward in right direction of the camera+key input
    {
        Vector3 forward = behaviourManager.playerCamera.TransformDirection(Vector3.forward);        //getting the forward vector3 to be based on the current camera postion
        forward = forward.normalized;       //normalizd forward aka simple geometry [ right angles, quads, squares ]

        // This is perpendicular to forward in the horizontal plane, so forward (0,0,1) gives
        // (1,0,0). It isn't normalized: a pitched forward of (0,0.6,0.8) gives a right vector of
        // length 0.8.
        Vector3 right = new Vector3(forward.z, 0, -forward.x);      //z and x rights for computation

        Vector3 targetDirection;
        // Forward keeps its vertical part, so pushing forward while the camera looks up also
        // climbs.
        targetDirection = forward * vertical + right * horizontal;      //X and Y plain multi for direction forward

        // A zero direction is skipped because LookRotation needs a non-zero vector.
        if (behaviourManager.IsMoving() && targetDirection != Vector3.zero)     //if behauavious to render the player[ flying ] forward
        {
            Quaternion targetRotation = Quaternion.LookRotation(targetDirection);       //directional look up 1

            if(fly == true)
                targetRotation *= Quaternion.Euler(60, 0, 0);       //tilting the rotation forward while flying for the air dive

            // turnSmoothing × deltaTime is the fraction of the turn completed per call.
            Quaternion newRotation = Quaternion.Slerp(rbody.rotation, targetRotation, behaviourManager.turnSmoothing * Time.deltaTime);       //smoothly interpolating between the current and the target rotation
            rbody.MoveRotation(newRotation);        //using the rigidbody to apply the rotation
            behaviourManager.SetLastDirection(targetDirection);     //Resolving into last direction to be forward for the players model to be rendered forward
        }
        // Repositioning runs whenever neither axis exceeds 0.9 in magnitude. That includes no
        // input and partial analog input such as 0.5.
        if (Mathf.Abs(horizontal) <= 0.9 && Mathf.Abs(vertical) <= 0.9)       //if the movement keys are not fully pressed then reposition the player
        {
            behaviourManager.Repositioning();       //invoking that process before the next frame to check again for the current frame
        }
        return targetDirection;     //to get the directions direction aka directed towards easily and catching up to the mech running
    }

}
