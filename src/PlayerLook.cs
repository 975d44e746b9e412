/*
 * Turns mouse input into camera pitch and body yaw, and bobs the camera while grounded. Both
 * happen only when the game isn't paused and PlayerLookManager reports the cursor locked. Pitch is
 * tracked in xAxisClamp and held within ±90 degrees. The bob offsets the camera from its starting
 * local position according to how far the parent has moved.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    // Data
    public PlayerData PData;
    public PlayerState PState;

    // Camera head bob
    private float headBobSteps;
    private Vector3 lastPos;
    private Vector3 centrePos;
    private Vector3 bobPos;

    // Mouse Sensitivity
    [SerializeField]
    private float mouseSensitivity;

    // Player body to rotate along with camera
    [SerializeField]
    private Transform playerBody;

    // X-axis Rotation Clamping
    private float xAxisClamp;

    void Start()
    {
        // xAxisClamp is a running total of pitch input in degrees. It is used instead of reading
        // eulerAngles, which wrap around past 360.
        xAxisClamp = 0.0f;
        
        // Head bob
        lastPos = transform.parent.position;
        centrePos = transform.localPosition;
        // The bob centres on a point 0.15 above where the camera starts.
        centrePos.y += 0.15f;
        // Lock cursor
        PlayerLookManager.Instance().LockCursor();
    }

    void Update()
    {
        if (Time.timeScale > 0f && PlayerLookManager.Instance().cursorLocked)
        {        
            RotateCamera();

            // head bobbing
            if (PState.grounded)
            {
                HeadBob();
            }

            lastPos = transform.parent.position;
        }
    }

    void RotateCamera()
    {
        float mouseX = Input.GetAxis("Mouse X") * PData.mouseSensitivity;
        float mouseY = Input.GetAxis("Mouse Y") * PData.mouseSensitivity;
        
        xAxisClamp += mouseY;

        // Past 90 the camera is pinned at x = 270, looking straight up, and that frame's pitch is
        // dropped. Past −90 it is pinned at 90, looking straight down.
        if (xAxisClamp > 90f)
        {
            xAxisClamp = 90f;
            mouseY = 0f;
            ClampXAxisRotationToValue(270f);
        }
        else if (xAxisClamp < -90f)
        {
            xAxisClamp = -90f;
            mouseY = 0f;
            ClampXAxisRotationToValue(90f);
        }

        // Pitch turns only the camera, while yaw turns the body, which carries the camera with it.
        transform.Rotate(Vector3.left * mouseY);
        playerBody.Rotate(Vector3.up * mouseX);
    }

    void HeadBob()
    {
        // Head bob
        headBobSteps += Vector3.Distance(lastPos, transform.parent.position) * PData.headBobSpeed * PData.movementSpeed / PState.maxSpeed;

        bobPos.x = Mathf.Sin(headBobSteps) * PData.headBobX;
        bobPos.y = Mathf.Cos(headBobSteps * 2f) * PData.headBobY * -1;

        transform.localPosition = centrePos + bobPos;
    }

    void ClampXAxisRotationToValue(float value)
    {
        Vector3 eulerRotation = transform.eulerAngles;
        eulerRotation.x = value;
        transform.eulerAngles = eulerRotation;
    }
}
