/*
 * Drives the player as a physics body along the orientation's facing. Every frame it adds a steady
 * forward force, and each press of S gives one backward impulse. The player keeps being pushed
 * ahead and can only briefly resist.
 */
using UnityEngine;

public class BattleWithFather : MonoBehaviour
{
    [SerializeField] private float forwardSpeed = 5f;
    [SerializeField] private float backwardSpeed = 2f;
    [SerializeField] private float limitCoordinate = 100f;

    [SerializeField] private Transform orientation;
    
    private Rigidbody rb;
    
    void Start()
    {
        InitializeRigidbody();
    }

    void Update()
    {
        MovePlayerBackwards();
        MovePlayerForwards();
    }

    private void InitializeRigidbody()
    {
        rb = GetComponent<Rigidbody>();
        // With rotation frozen, forces and collisions move the body without tipping or spinning
        // it.
        rb.freezeRotation = true;
    }

    private void MovePlayerForwards()
    {
        Vector3 forwardDirection = orientation.forward;
        rb.AddForce(forwardDirection * forwardSpeed, ForceMode.Force);
    }

    private void MovePlayerBackwards()
    {
        // GetKeyDown is true only on the frame of the press, so holding S still yields a single
        // kick.
        if (Input.GetKeyDown(KeyCode.S))
        {
            Vector3 backwardDirection = -orientation.forward;
            
            // Impulse applies the whole push at once, so backwardSpeed acts as an instant velocity
            // change per press, while forwardSpeed is a continuous force applied every frame.
            rb.AddForce(backwardDirection * backwardSpeed, ForceMode.Impulse);
        }
    }
}
