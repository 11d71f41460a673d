/*
 * Holds the dialogue assets for the first two chapters and runs what follows each one. The chapter
 * managers call the Start methods, and the shared dialogue-finished event routes each ending here.
 * In chapter one, the end of the wake-up dialogue arms a bed prompt. One Interact press then frees
 * the player, starts the free-time timer and links ShowMother to its end. The end of the mother
 * dialogue opens hiding. In chapter two, the end of the flashback turns on the clothes prompt and
 * fades the cutscene.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class LevelDialogues : MonoBehaviour
{
    /// <summary>
    /// Only the assets for the running chapter need to match, since endings are matched by
    /// reference.
    /// </summary>
    [SerializeField] private DialogueTextSO wakeupDialogue;
    [SerializeField] private DialogueTextSO motherDialogue;
    [SerializeField] private DialogueTextSO flashbackDialogue;
    
    [Space(10f)]
    [SerializeField] private GameObject interactionObject;
    [SerializeField] private TextMeshProUGUI intText;
    
    /// <summary>
    /// The manager of the matching chapter must be assigned for the ending handlers to work.
    /// </summary>
    [SerializeField] private ChapterOneManager chapterOneManager;
    [SerializeField] private ChapterTwoManager chapterTwoManager;
    
    /// <summary>
    /// Local gate for the bed prompt, separate from the static ObjectInteraction.CanInteract.
    /// </summary>
    private bool canInteract;

    /// <summary>
    /// Holds the pending local interaction. It is empty except between the end of the wake-up
    /// dialogue and the first press.
    /// </summary>
    private Action OnInteracted;
    
    private void Awake()
    {
        canInteract = false;
    }

    private void Start()
    {
        // Subscribing in Start means Inputs.PlayerInput, set in Inputs.Awake, already exists for
        // objects loaded with the scene.
        DialogueManager.OnDialogueFinished += DialogueEnded;
        Inputs.PlayerInput.Player.Interact.performed += Interact;
    }

    private void OnDisable()
    {
        DialogueManager.OnDialogueFinished -= DialogueEnded;
        Inputs.PlayerInput.Player.Interact.performed -= Interact;
    }

    public void StartWakeupDialogue()
    {
        // Keeps scene interactables from prompting while the player is still in bed.
        ObjectInteraction.CanInteract = false;
        
        DialogueManager.OnShowDialogueText?.Invoke(wakeupDialogue);
    }

    public void StartMotherDialogue()
    {
        TaskBox.OnHideTask?.Invoke();
        
        DialogueManager.OnShowDialogueText?.Invoke(motherDialogue);
    }

    public void StartFlashBackDialogue()
    {
        TaskBox.OnHideTask?.Invoke();
        
        DialogueManager.OnShowDialogueText?.Invoke(flashbackDialogue);
    }
    
    /// <summary>
    /// Each ending is compared by reference against the three assets. Unrelated dialogues fall
    /// through.
    /// </summary>
    private void DialogueEnded(DialogueTextSO endedDialogue)
    {
        if (endedDialogue == wakeupDialogue)
        {
            WakeUpDialogueEnded();
        }
        else if (endedDialogue == motherDialogue)
        {
            MotherDialogueEnded();
        }
        else if (endedDialogue == flashbackDialogue)
        {
            FlashBackDialogueEnded();
        }
    }

    private void MotherDialogueEnded()
    {
        TaskBox.OnDisplayTask?.Invoke("Hide from your mother!");
        
        // The mother camera was switched on in ShowMother. Turning it off returns the view to the
        // player.
        chapterOneManager.MomCamera.SetActive(false);
        
        LevelManager.Instance.CanMove = true;
        
        ObjectInteraction.CanInteract = true;
        // Takes the first character of the binding's display string. For a display string of "E",
        // the text reads "Press [E] to hide."
        ObjectInteraction.InteractionText.text = $"Press [{Inputs.PlayerInput.Player.Interact.GetBindingDisplayString()[0]}] to hide.";
    }
    
    private void FlashBackDialogueEnded()
    {
        TaskBox.OnDisplayTask?.Invoke("Help your mother with clothes.");

        ObjectInteraction.InteractionText.text = $"Press [{Inputs.PlayerInput.Player.Interact.GetBindingDisplayString()[0]}] to help your mother.";

        // The coroutine runs on this component, so disabling it stops the fade.
        StartCoroutine(FlashBackCoroutine());
    }

    private System.Collections.IEnumerator FlashBackCoroutine()
    {
        // Control returns before the cutscene fade starts, so the player can move while the image
        // fades.
        LevelManager.Instance.CanMove = true;
        ObjectInteraction.CanInteract = true;
        // Runs the manager's fade inline and finishes when the image is disabled.
        yield return chapterTwoManager.FadeOutCutscene();
    }

    private void WakeUpDialogueEnded()
    {
        interactionObject.SetActive(true);
        // This prompt text is fixed, unlike the later prompts that read the binding.
        intText.text = "Press E to wake up from the bed.";
        canInteract = true;

        // Subscribed only once the dialogue ends, so earlier presses have nothing to invoke.
        OnInteracted += WakeUpInteraction;
    }

    private void Interact(InputAction.CallbackContext context)
    {
        // Ignores presses before the prompt is armed and after the first press.
        if (!canInteract) return;
        
        OnInteracted?.Invoke();
        // Cleared after the call, so one press consumes the interaction.
        canInteract = false;
    }

    private void WakeUpInteraction()
    {
        chapterOneManager.BedCamera.SetActive(false);
        interactionObject.SetActive(false);
        // Removes itself so that OnInteracted is empty again.
        OnInteracted -= WakeUpInteraction;

        LevelManager.Instance.CanMove = true;
        
        // The timer runs as a coroutine of this component, not of the chapter manager.
        StartCoroutine(chapterOneManager.FreeTimeTimerCoroutine());
        
        TaskBox.OnDisplayTask?.Invoke("Explore the room.");

        // ShowMother removes this subscription when it runs, so the mother scene plays once.
        ChapterOneManager.OnFreeTimeEnded += chapterOneManager.ShowMother;
    }
}
