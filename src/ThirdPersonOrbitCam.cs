using UnityEngine;

using ControlFreak2;

/// <summary>
/// The player's orbit camera: turns with the mouse axes, keeps the vertical angle in its range and
/// follows the player at offsets that move smoothly toward their targets (AimBehaviour and
/// FlyBehaviour change them).
/// </summary>
public class ThirdPersonOrbitCam : MonoBehaviour
{
    public Transform player;        //the player to follow
    public Vector3 pivotOffset = new Vector3(0.0f, 1.0f, 0.0f);     //default pivot offset from the player
    public Vector3 camOffset = new Vector3(0.0f, 0.7f, -3.0f);      //default camera offset from the pivot
    public float smooth = 10f;      //rate per second of the offsets moving to their targets
    public float horizontalAimingSpeed = 400f;      //degrees per second for a full mouse axis
    public float verticalAimingSpeed = 400f;
    public float maxVerticalAngle = 30f;        //highest vertical angle
    public float minVerticalAngle = -60f;       //lowest vertical angle

    private float angleH = 0;       //current horizontal angle
    private float angleV = 0;       //current vertical angle
    private Vector3 smoothPivotOffset;      //current pivot offset
    private Vector3 smoothCamOffset;        //current camera offset
    private Vector3 targetPivotOffset;
    private Vector3 targetCamOffset;
    private float defaultMaxVerticalAngle;

    void Awake()
    {
        smoothPivotOffset = pivotOffset;
        smoothCamOffset = camOffset;
        // The inspector value is kept as the one ResetMaxVerticalAngle returns to.
        defaultMaxVerticalAngle = maxVerticalAngle;
        ResetTargetOffsets();
    }

    void LateUpdate()
    {
        // The axis is clamped to ±1, so a turn never exceeds 400 degrees per second.
        angleH += Mathf.Clamp(CF2Input.GetAxis("Mouse X"), -1, 1) * horizontalAimingSpeed * Time.deltaTime;
        angleV += Mathf.Clamp(CF2Input.GetAxis("Mouse Y"), -1, 1) * verticalAimingSpeed * Time.deltaTime;
        angleV = Mathf.Clamp(angleV, minVerticalAngle, maxVerticalAngle);      //holding the vertical angle in its range

        // The pivot turns with yaw only, so it stays level while the camera offset orbits with
        // pitch.
        Quaternion camYRotation = Quaternion.Euler(0, angleH, 0);
        // Pitch is negated, so a positive angle looks up: at most 30 up, 60 down.
        Quaternion aimRotation = Quaternion.Euler(-angleV, angleH, 0);
        transform.rotation = aimRotation;

        // At smooth 10 and 1/60 s a frame closes a sixth of the gap; from 0.1 s the clamped factor
        // jumps to the target.
        smoothPivotOffset = Vector3.Lerp(smoothPivotOffset, targetPivotOffset, smooth * Time.deltaTime);
        smoothCamOffset = Vector3.Lerp(smoothCamOffset, targetCamOffset, smooth * Time.deltaTime);
        // In LateUpdate the player has already moved this frame.
        transform.position = player.position + camYRotation * smoothPivotOffset + aimRotation * smoothCamOffset;       //behind the player at the current offsets
    }

    public void SetTargetOffsets(Vector3 newPivotOffset, Vector3 newCamOffset)
    {
        targetPivotOffset = newPivotOffset;
        targetCamOffset = newCamOffset;
    }

    public void ResetTargetOffsets()
    {
        targetPivotOffset = pivotOffset;
        targetCamOffset = camOffset;
    }

    public void SetYCamOffset(float y)
    {
        targetCamOffset.y = y;
    }

    public void SetMaxVerticalAngle(float angle)
    {
        maxVerticalAngle = angle;
    }

    public void ResetMaxVerticalAngle()
    {
        maxVerticalAngle = defaultMaxVerticalAngle;
    }

    public float getCurrentPivotMagnitude(Vector3 finalPivotOffset)     //distance of the current pivot offset from that target
    {
        return (finalPivotOffset - smoothPivotOffset).magnitude;
    }
}
