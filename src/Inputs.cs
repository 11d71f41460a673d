using UnityEngine;

/// <summary>
/// Creates one shared PlayerInput and exposes it statically. Other scripts subscribe in Start, so
/// this Awake has to run first.
/// </summary>
public class Inputs : MonoBehaviour
{
    private PlayerInput playerInput;
    
    public static PlayerInput PlayerInput { get; private set; }

    void Awake()
    {
        playerInput = new PlayerInput();
        
        // Enabled here, so the actions fire without any other setup.
        playerInput.Enable();
        
        PlayerInput = playerInput;
    }

    void OnDestroy()
    {
        // The next scene's Inputs makes its own, so this one's handlers must stop hearing the keys.
        playerInput.Disable();
    }
    
}
