/*
 * Mouse-look for the battle camera. Mouse movement accumulates pitch and yaw, which are kept
 * inside narrow serialized ranges. The result is applied each frame with the roll taken from the
 * orientation transform. It also locks and hides the cursor at start.
 */
using UnityEngine;

public class FatherBattleOrientation : MonoBehaviour
{
    [SerializeField] private Transform orientation;
    [SerializeField] private float sensitivityX = 100f;
    [SerializeField] private float sensitivityY = 100f;
    
    
    /// <summary>
    /// Pitch limits, in degrees, for rotationX.
    /// </summary>
    [SerializeField] private float RestraintXBottom = -10f;
    [SerializeField] private float RestraintXTop = 10f;
    
    /// <summary>
    /// Yaw limits, in degrees, for rotationY. The whole allowed range lies on the negative side.
    /// </summary>
    [SerializeField] private float RestraintYBottom = -35f;
    [SerializeField] private float RestraintYTop = -10f;


    /// <summary>
    /// Accumulated angles that persist between frames; only the clamps bound them.
    /// </summary>
    private float rotationX;
    private float rotationY;

    void Start()
    {
        InitializeCursor();
    }

    void Update()
    {
        HandleMouseInput();
        ApplyCameraRotation();
    }

    private void InitializeCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void HandleMouseInput()
    {
        // Axis deltas are scaled by sensitivity and frame time, so turn speed does not depend on
        // frame rate.
        float mouseX = Input.GetAxis("Mouse X") * sensitivityX * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * sensitivityY * Time.deltaTime;

        // Subtracting mouseY makes moving the mouse up lower the X angle, which pitches the view
        // up.
        rotationX -= mouseY;
        rotationY += mouseX;

        // Clamp vertical rotation to prevent flipping
        rotationX = Mathf.Clamp(rotationX, RestraintXBottom, RestraintXTop);
        
        // For example, a yaw of -12 plus a mouse delta of 5 gives -7, which clamps back to -10.
        rotationY = Mathf.Clamp(rotationY, RestraintYBottom, RestraintYTop);
    }

    private void ApplyCameraRotation()
    {
        // Apply rotation to the camera
        transform.rotation = Quaternion.Euler(rotationX, rotationY, orientation.eulerAngles.z);
    }
}
