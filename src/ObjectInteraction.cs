/*
 * Base for trigger-driven interactables. When the Player-tagged collider enters while the static
 * CanInteract is true, the prompt object is shown and the instance is marked as in range. Leaving
 * the trigger reverses this. Each instance listens to the Interact action and runs its assigned
 * ObjectActionSO only while in range. The prompt label is published through a static field that
 * the dialogue and chapter scripts rewrite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class ObjectInteraction : MonoBehaviour
{
    /// <summary>
    /// Tag compared on trigger colliders.
    /// </summary>
    private const string PLAYERTAG = "Player";
    
    /// <summary>
    /// With no action assigned, the triggers and the Interact press do nothing.
    /// </summary>
    [SerializeField] private ObjectActionSO objectAction;
    
    [SerializeField] private GameObject interactionGameobject;

    [SerializeField] protected TextMeshProUGUI interactionText;
    /// <summary>
    /// Static, so every Start overwrites it and the last instance to start decides which label is
    /// shared.
    /// </summary>
    public static TextMeshProUGUI InteractionText;

    /// <summary>
    /// A single static gate for every interactable, set by the chapter and dialogue scripts.
    /// </summary>
    public static bool CanInteract = true;
    
    private bool isInteracting = false;
    
    protected void Start()
    {
        InteractionText = interactionText;
        interactionGameobject.SetActive(false);
        // Every instance subscribes its own handler, so one press reaches all of them and only
        // those in range act.
        Inputs.PlayerInput.Player.Interact.performed += Interact;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(objectAction == null)
            return;
        
        // Responds only to colliders tagged Player.
        if (other.CompareTag(PLAYERTAG))
        {
            // When CanInteract is false, entering the trigger leaves the prompt hidden and the
            // object out of range.
            if(!CanInteract) return;
            
            interactionGameobject.SetActive(true);

            isInteracting = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (objectAction == null) return;
        
        if (other.CompareTag(PLAYERTAG))
        {
            // With CanInteract false on exit, the prompt and isInteracting are left unchanged.
            if(!CanInteract) return;
            
            interactionGameobject.SetActive(false);
            
            isInteracting = false;
        }
    }

    protected void Interact(InputAction.CallbackContext context)
    {
        if (objectAction == null || !isInteracting) return;
        
        // The action receives this component and casts it to its own subclass.
        objectAction.ObjectAction(this);
    }
}
