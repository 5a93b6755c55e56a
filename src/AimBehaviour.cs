using UnityEngine;

using ControlFreak2;

public class AimBehaviour : GenericBehaviour
{
    public Texture2D crosshair;     //crosshair texture the cursor to be the cross hair type of texture
    public float aimTurnSmoothing = 15f;    //shall they be smooth turning or not
    public Vector3 aimPivotOffset = new Vector3(0.0f, 1.7f, -0.3f);     //pivote camera offset in the target state [ zoom and pivot offsets ]
    public Vector3 aimCamOffset = new Vector3(0.8f, 0f, -1f);   //camera offset while aiming

    int aimBool;        //animation bool identifier from the animaitor as hash
    bool aim;       //invoker identifier for the aim

    // Use this for initialization
    void Start()
    {
        aimBool = Animator.StringToHash("Aim");     //converting the string defined Aim bool in the animator as hash for the identifier
        // This runs in Start, after GenericBehaviour's Awake has set behaviourManager.
        behaviourManager.SubscribeBehaviour(this);  //subscribing the re-run of the update behaviour process
    }

    // Update is called once per frame
    void Update()
    {
        aim = CF2Input.GetButton("Aim");        //checking if aim or no [ is not pressed or pressed ]
        if(aim)     //if aim is pressed
        {
            behaviourManager.RegisterBehaviour(behaviourCode);      //registering the aim behaviour to be active
        }else if (behaviourManager.IsCurrentBehaviour(behaviourCode))      //else if aim is not pressed
        {
            camScript.ResetTargetOffsets();     //reset the offset of the camera to the normal state
            camScript.ResetMaxVerticalAngle();      //reset the angle of the camera to the normal state
            behaviourManager.UnregisterBehaviour(behaviourCode);    //deactivating the aim behaviour
        }

        // This is read through AllowSprint, so holding aim turns sprinting off.
        canSprint = !aim;       //no sprinting while aim is pressed

        if(aim && CF2Input.GetButtonDown("Fire3"))      //aim camera offset fire stuff
        {
            // Mirrors the camera to the other shoulder, so 0.8 becomes -0.8 and back again. The
            // flipped value carries into later aims.
            aimCamOffset.x = aimCamOffset.x * -1;
        }

        anim.SetBool(aimBool, aim);     //enabling the aim bool from firing it from the code to the animator as a bridge
    }

    public override void LocalFixedUpdate()     //every single invoked fixed frame for updating the cam and providing the new update per frame and the aim management and behaviour also within
    {
        camScript.SetTargetOffsets(aimPivotOffset, aimCamOffset);       //updates the new offsets of the aim target
        AimManagement();
    }

    void AimManagement()        //ext['rotating' function]
    {
        Rotating();   
    }

    void Rotating()     //rotating for the player to locate the player itself facing forward in the moving direction forward based on the camera
    {
        Vector3 forward = behaviourManager.playerCamera.TransformDirection(Vector3.forward);        //forward addition based on the current camera
        // Zeroing y keeps the turn to yaw only, and normalizing restores length 1. Looking
        // straight up or down leaves a zero vector.
        forward.y = 0.0f;       //flattening the forward vector
        forward = forward.normalized;       //normalizing the forward vector

        Quaternion targetRotation = Quaternion.LookRotation(forward);       //Setting rotation -> where to look -> to that based on forward
        // Inside the physics step, Time.deltaTime is the fixed step, so 15 × 0.02 moves 30% of the
        // way each step.
        Quaternion newRotation = Quaternion.Slerp(rbody.rotation, targetRotation, aimTurnSmoothing * Time.deltaTime);        //creating smooth state of rotation for the player based on the prervious math
        rbody.MoveRotation(newRotation);        //assigning the searched rotation to the player body
        behaviourManager.SetLastDirection(forward);     //setting the last direction based on the rotation
    }

    void OnGUI()        //drawing the cross hair
    {
        float pivotDistance = camScript.getCurrentPivotMagnitude(aimPivotOffset);      //acquiring the pivot magnitude; below 0.05f the camera is aiming properly and the cross hair shall be shown
        // A 64-pixel crosshair on a 1920×1080 screen is drawn at (928, 508), centred on the
        // screen.
        if (pivotDistance < 0.05f)     //if the camera has reached the aim pivot
            GUI.DrawTexture(new Rect(Screen.width / 2 - (crosshair.width * 0.5f), Screen.height / 2 - (crosshair.height * 0.5f), crosshair.width, crosshair.height), crosshair);       //assigning the cross hair cursor with proper width and height
    }
}
