/*
 * Moves a Rigidbody player on the ground, through jumps and along surfaces it climbs. Update reads
 * input, runs a ground raycast, sets drag, caps horizontal speed and casts from the camera to
 * attach to a surface. FixedUpdate then applies the movement force. The shared fields onWall,
 * grounded and currentGround decide the force directions and whether gravity is on. While
 * LevelManager.Instance.CanMove is false, Update does nothing, but FixedUpdate keeps pushing with
 * the last input it read.
 */
using UnityEngine;

public class PlayerBasicMovement : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] private float moveSpeed = 5f;
    [SerializeField] private float groundDrag = 5f;

    [Header("Jumping")]
    [SerializeField] private float jumpForce = 5f;
    [SerializeField] private float jumpCooldown = 0.5f;
    [SerializeField] private float airMultiplier = 0.5f;
    [SerializeField] private bool canJump = true;
    [SerializeField] private bool canWallClimb = true;

    [Header("Keybinds")]
    [SerializeField] private KeyCode jumpKey = KeyCode.Space;

    [Header("Ground Check")]
    [SerializeField] private float playerHeight = 2f;
    [SerializeField] private LayerMask whatIsGround;

    [SerializeField] private Transform orientation; // Player's orientation
    [SerializeField] private Transform cameraTransform;

    [SerializeField] public GameObject startingGround;

    /// <summary>
    /// The surface the player is attached to. WallCheck skips hits on it, and detaching resets it
    /// to startingGround.
    /// </summary>
    private GameObject currentGround;

    private Rigidbody rb;
    private Vector3 moveDirection;
    private bool grounded;
    private bool readyToJump = true;

    private Vector3 wallNormal; // Normal vector of the climbed wall
    private bool onWall; // If the player is climbing on a wall

    private float horizontalInput;
    private float verticalInput;

    public RaycastHit currentHit;

    private void Start()
    {
        currentGround = startingGround;

        InitializeRigidbody();
    }

    private void Update()
    {
        if (!LevelManager.Instance.CanMove)
        {
            return;   
        }

        GroundCheck();
        HandleInput();
        ApplyDrag();
        ControlSpeed();

        if (canWallClimb)
        {
            WallCheck();
        }
    }

    private void FixedUpdate()
    {
        MovePlayer();
    }

    #region INITS
    private void InitializeRigidbody()
    {
        rb = GetComponent<Rigidbody>();

        rb.freezeRotation = true;
    }
    #endregion

    #region GROUND/WALLS
    private void GroundCheck()
    {
        if (!onWall)
        {
            // The ray reaches playerHeight + 0.2, which is 2.2 units by default, and counts a hit
            // on any collider.
            grounded = Physics.Raycast(
                transform.position,
                Vector3.down,
                playerHeight + 0.2f
            );
        }
        else
        {
            // While on a wall, grounded keeps its last value. Instead, six 0.2-unit rays along the
            // world axes look for any collider, and when all of them miss, the player detaches and
            // regains gravity.
            var forwardCollision = Physics.Raycast(
                transform.position,
                Vector3.forward,
                0.2f
            );

            var backwardCollision = Physics.Raycast(
                transform.position,
                -Vector3.forward,
                0.2f
            );

            var upCollision = Physics.Raycast(
                transform.position,
                Vector3.up,
                0.2f
            );

            var downCollision = Physics.Raycast(
                transform.position,
                -Vector3.up,
                0.2f
            );

            var leftCollision = Physics.Raycast(
                transform.position,
                -Vector3.right,
                0.2f
            );

            var rightCollision = Physics.Raycast(
                transform.position,
                Vector3.right,
                0.2f
            );

            if (!forwardCollision 
                && !backwardCollision 
                && !upCollision 
                && !downCollision 
                && !leftCollision 
                && !rightCollision)
            {
                currentGround = startingGround;
                onWall = false;
                rb.useGravity = true;
            }
        }
    }

    private void WallCheck()
    {
        if (onWall)
        {
            return;
        }

        // A hit within 0.1 units along the camera's view is ignored if it is the current ground,
        // so the surface already held does not realign the player.
        if (
            Physics.Raycast(
                cameraTransform.position, 
                cameraTransform.forward, 
                out RaycastHit hit,
                0.1f
            ) 
            && currentGround != hit.transform.gameObject
        ) 
        {
            // The hit is accepted when the current ground is not on layer 6, or when the hit
            // object is neither on layer 6 nor named "Cockroach". So from a cockroach, only a
            // non-cockroach surface can be taken.
            if (
                !currentGround.gameObject.layer.Equals(6) // Not cockroach
                || (!hit.transform.gameObject.layer.Equals(6) // Not a cockroach
                && hit.transform.gameObject.name != "Cockroach")
            )
            {
                currentGround = hit.transform.gameObject;

                currentHit = hit;

                wallNormal = hit.normal;
                AlignToWall(hit.point, wallNormal);
            }
        }
    }

    private void AlignToWall(Vector3 hitPoint, Vector3 normal)
    {
        // A layer-6 surface still snaps and rotates the player onto it, but gravity stays on and
        // onWall stays false, so the ground movement rules apply.
        if (currentGround.layer.Equals(6))
        {
            onWall = false;
            rb.useGravity = true;
        }
        else
        {
            onWall = true;
            rb.useGravity = false;
        }

        // Position the player slightly away from the wall
        transform.position = hitPoint + normal * 0.1f;

        // Align player's forward direction with the wall
        var targetRotation = Quaternion.LookRotation(-normal, Vector3.up);
        transform.rotation = targetRotation;

        // Align camera with the wall
        cameraTransform.rotation = Quaternion.LookRotation(transform.forward, normal);

        // Align the orientation with the player's rotation
        orientation.rotation = targetRotation;
    }
    #endregion

    #region INPUTS
    private void HandleInput()
    {
        horizontalInput = Input.GetAxisRaw("Horizontal");
        verticalInput = Input.GetAxisRaw("Vertical");

        // Detaches from wall
        if (onWall && canJump && Input.GetKey(jumpKey) && readyToJump)
        {
            Jump();

            onWall = false;

            currentGround = startingGround;

            rb.useGravity = true;
        }

        if (canJump && Input.GetKey(jumpKey) && readyToJump)
        {
            readyToJump = false; // Used to avoid double jumping

            Jump();

            // Nothing here checks grounded, and GetKey is true on every frame the key is held. So
            // holding the key jumps once per jumpCooldown, which is every 0.5 s by default.
            Invoke(nameof(ResetJump), jumpCooldown);
        }
    }
    #endregion

    #region EXTERNAL FORCES
    private void ApplyDrag()
    {
        if (onWall)
        {
            rb.linearDamping = groundDrag;
        }
        else if (grounded)
        {
            rb.linearDamping = groundDrag;
        }
        else
        {
            rb.linearDamping = 0;
        }
    }
    #endregion

    #region MOVEMENT
    /// <summary>
    /// On a wall, the horizontal axis is perpendicular to both the view and the normal, and the
    /// vertical axis is perpendicular to that axis and the normal, so both lie in the wall plane.
    /// Off a wall, the orientation's axes are used.
    /// </summary>
    private void MovePlayer()
    {
        // Orientation adapts to the object they're climbing
        Vector3 horizontalDir = onWall
            ? Vector3.Cross(-cameraTransform.forward, wallNormal).normalized
            : orientation.right;

        Vector3 verticalDir = onWall
            ? Vector3.Cross(horizontalDir, wallNormal).normalized
            : orientation.forward;

        moveDirection = verticalDir * verticalInput + horizontalDir * horizontalInput;

        float baseMultiplier = grounded || onWall ? 1f : airMultiplier;
        // The force is moveSpeed × 10 × multiplier. With the defaults, that is 50 when grounded or
        // climbing and 25 when airborne. Normalizing keeps diagonal input from being stronger.
        rb.AddForce(moveDirection.normalized * moveSpeed * 10f * baseMultiplier, ForceMode.Force);

        // Ensure the player sticks to the wall
        if (onWall)
        {
            rb.AddForce(-wallNormal * 10f, ForceMode.Force);
        }
    }

    private void ControlSpeed()
    {
        // Only world x and z are capped, so falling, jumping and climbing along y stay unlimited.
        Vector3 flatVelocity = new Vector3(rb.linearVelocity.x, 0, rb.linearVelocity.z);

        if (flatVelocity.magnitude > moveSpeed)
        {
            Vector3 limitedVelocity = flatVelocity.normalized * moveSpeed;
            rb.linearVelocity = new Vector3(
                limitedVelocity.x,
                rb.linearVelocity.y,
                limitedVelocity.z
            );
        }
    }

    private void Jump()
    {
        Vector3 normal = onWall ? wallNormal : Vector3.up;

        // Clearing vertical velocity first means the impulse starts from zero vertical speed
        // instead of adding to a fall.
        rb.linearVelocity = new Vector3(
            rb.linearVelocity.x,
            0,
            rb.linearVelocity.z
        );
        rb.AddForce(normal * jumpForce, ForceMode.Impulse);
    }

    private void ResetJump()
    {
        readyToJump = true;
    }
    #endregion
}
