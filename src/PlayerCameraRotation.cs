/*
 * Mouse-look for the player camera. Pitch and yaw are accumulated from mouse movement, with pitch
 * clamped to ±90 degrees. The camera gets both, while the orientation transform gets only the yaw.
 * Look freezes whenever LevelManager.Instance.CanMove is false. Each frame one of two input
 * handlers is chosen from the PlayerBasicMovement state of the Player-tagged object, and any
 * exception during that choice falls back to ordinary input.
 */
using UnityEngine;

public class PlayerCameraRotation : MonoBehaviour
{
    [SerializeField] private Transform orientation;
    [SerializeField] private float sensitivityX = 100f;
    [SerializeField] private float sensitivityY = 100f;
    
    /// <summary>
    /// Pitch limits, reassigned to ±90 at the start of every input handler.
    /// </summary>
    private float RestraintBottom = -90f;
    private float RestraintTop = 90f;
    
    
    /// <summary>
    /// Accumulated angles in degrees that persist between frames.
    /// </summary>
    private float rotationX;
    private float rotationY;
    private float rotationZ;
    private PlayerBasicMovement playerBasicMovement;

    void Start()
    {
        // Looks up the Player-tagged object once at start. PlayerBasicMovement on it supplies the
        // hit state read in Update.
        playerBasicMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBasicMovement>();
        
        InitializeCursor();
    }

    void Update()
    {
        // Returns before applying rotation, so the camera holds its last pose while movement is
        // locked.
        if (!LevelManager.Instance.CanMove) return;
        
        // This only logs. Execution continues into the try block below.
        if(playerBasicMovement == null)
            Debug.Log("to je v hajzlu tohle");
        
        try{
            // The wall handler runs when the current hit differs from startingGround and either
            // the hit is not on layer 6 or startingGround is. If the hit differs, is on layer 6,
            // and startingGround is not, neither handler runs and the angles hold for that frame.
            if(playerBasicMovement.currentHit.transform.gameObject != playerBasicMovement.startingGround) 
            {
                if(!playerBasicMovement.currentHit.transform.gameObject.layer.Equals(6) || playerBasicMovement.startingGround.layer.Equals(6)) HandleMouseInputWall();
            }
            else
            {
                HandleMouseInput();
            }
        }catch {HandleMouseInput();}
        
        // Rotation is applied every frame that movement is allowed, even when no input was read.
        ApplyCameraRotation();
    }

    private void InitializeCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void HandleMouseInput()
    {
        RestraintBottom = -90;
        RestraintTop = 90;
        
        // Sensitivity times frame time keeps turn speed independent of frame rate.
        float mouseX = Input.GetAxis("Mouse X") * sensitivityX * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * sensitivityY * Time.deltaTime;

        // Subtracting mouseY makes moving the mouse up pitch the view up.
        rotationX -= mouseY;
        rotationY += mouseX;
        
        // Clamp vertical rotation to prevent flipping
        rotationX = Mathf.Clamp(rotationX, RestraintBottom, RestraintTop);
    }

    /// <summary>
    /// Uses the same ±90 limits and accumulation as HandleMouseInput, so either branch gives the
    /// same angles.
    /// </summary>
    private void HandleMouseInputWall()
    {
        RestraintBottom = -90f;
        RestraintTop = 90f;
        float mouseX = Input.GetAxis("Mouse X") * sensitivityX * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * sensitivityY * Time.deltaTime;

        rotationX -= mouseY;
        rotationY += mouseX;
        
        // clamp vertical rotation to prevent flipping
        rotationX = Mathf.Clamp(rotationX, RestraintBottom, RestraintTop);
    }
    
    

    private void ApplyCameraRotation()
    {
        // Apply rotations to the camera and orientation
        transform.rotation = Quaternion.Euler(rotationX, rotationY, orientation.rotation.z);
        // The orientation gets only the yaw, so it stays level while the camera pitches.
        orientation.rotation = Quaternion.Euler(0, rotationY, 0);
        
    }

    /// <summary>
    /// Zeroes pitch and yaw and applies them at once, without waiting for Update.
    /// </summary>
    public void ResetRotation()
    {
        // Reset rotation values and apply them
        rotationX = 0f;
        rotationY = 0f;
        ApplyCameraRotation();
    }

    /// <summary>
    /// New values take effect from the next input frame, since every handler reads the fields each
    /// time.
    /// </summary>
    public void UpdateSensitivity(float newSensitivityX, float newSensitivityY)
    {
        // Update sensitivity values dynamically
        sensitivityX = newSensitivityX;
        sensitivityY = newSensitivityY;
    }
}
