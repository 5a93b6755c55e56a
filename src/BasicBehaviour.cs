using UnityEngine;
using System.Collections.Generic;

using ControlFreak2;

/// <summary>
/// The player's behaviour manager: reads the movement axes, keeps the subscribed behaviours and runs
/// the fixed update of the current one only (MoveBehaviour by default, FlyBehaviour or AimBehaviour
/// while they are registered).
/// </summary>
public class BasicBehaviour : MonoBehaviour
{
    public Transform playerCamera;      //the camera the movement is relative to
    public float turnSmoothing = 3.0f;      //turning rate per second, callers slerp by turnSmoothing * Time.deltaTime

    private float h;        //horizontal axis
    private float v;        //vertical axis
    private List<GenericBehaviour> behaviours;      //every behaviour that subscribed
    private int defaultBehaviour;       //code of the behaviour that is current when no other is
    /// <summary>
    /// Both codes are 0 until RegisterDefaultBehaviour is called.
    /// </summary>
    private int currentBehaviour;       //code of the behaviour whose fixed update runs
    private Vector3 lastDirection;      //last direction the player moved in
    private Rigidbody rbody;        //rigid body of the player

    public float GetH { get { return h; } }
    public float GetV { get { return v; } }

    void Awake()
    {
        behaviours = new List<GenericBehaviour>();
        rbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        // Read each frame, so the fixed step sees the latest values.
        h = CF2Input.GetAxis("Horizontal");
        v = CF2Input.GetAxis("Vertical");
    }

    void FixedUpdate()
    {
        foreach (GenericBehaviour behaviour in behaviours)
        {
            // Every subscribed behaviour with the current code runs, so two sharing a code both
            // run.
            if (behaviour.GetBehaviourCode() == currentBehaviour)
            {
                behaviour.LocalFixedUpdate();
            }
        }
    }

    public void SubscribeBehaviour(GenericBehaviour behaviour)
    {
        // No duplicate check: subscribing twice runs that behaviour twice per step.
        behaviours.Add(behaviour);
    }

    public void RegisterDefaultBehaviour(int behaviourCode)
    {
        defaultBehaviour = behaviourCode;
        currentBehaviour = behaviourCode;
    }

    public void RegisterBehaviour(int behaviourCode)        //that behaviour becomes current in place of any other
    {
        // The previous behaviour is not kept: unregistering this one goes to the default, not back
        // to it.
        currentBehaviour = behaviourCode;
    }

    public void UnregisterBehaviour(int behaviourCode)      //back to the default, only when that behaviour was current
    {
        if (currentBehaviour == behaviourCode)
        {
            currentBehaviour = defaultBehaviour;
        }
    }

    public bool IsCurrentBehaviour(int behaviourCode)
    {
        return currentBehaviour == behaviourCode;
    }

    public bool IsMoving()
    {
        // Any non-zero axis value counts as moving.
        return h != 0 || v != 0;
    }

    public bool isSprinting()       //sprint held while moving, and the current behaviour allows it
    {
        if (!CF2Input.GetButton("Sprint") || !IsMoving())
        {
            return false;
        }
        foreach (GenericBehaviour behaviour in behaviours)
        {
            if (behaviour.GetBehaviourCode() == currentBehaviour && !behaviour.AllowSprint())
            {
                return false;
            }
        }
        return true;
    }

    public void SetLastDirection(Vector3 direction)
    {
        lastDirection = direction;
    }

    public void Repositioning()     //turning the body upright toward the last direction, e.g. after a fly dive
    {
        Vector3 repositioning = lastDirection;
        // Dropping y keeps the body upright; a straight vertical direction becomes zero and leaves
        // the rotation as is.
        repositioning.y = 0;
        if (repositioning != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(repositioning);
            // At turnSmoothing 3 and a 0.02 s step, each call turns 6% of the remaining angle.
            Quaternion newRotation = Quaternion.Slerp(rbody.rotation, targetRotation, turnSmoothing * Time.deltaTime);
            rbody.MoveRotation(newRotation);
        }
    }
}
