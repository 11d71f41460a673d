/*
 * Handles the hiding spot. HideInteractionSO calls StartFading, which locks movement, hides the
 * task box, fades the screen in and then shows the final dialogue. When that dialogue finishes,
 * the scene at build index 2 loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HideInteraction : ObjectInteraction
{
    [SerializeField] private DialogueTextSO finalDialogue;

    private void OnEnable()
    {
        DialogueManager.OnDialogueFinished += MoveToNextChapter;
    }

    private void OnDisable()
    {
        DialogueManager.OnDialogueFinished -= MoveToNextChapter;
        // Removes the handler that ObjectInteraction.Start attached, so a disabled object stops
        // responding to the Interact action.
        Inputs.PlayerInput.Player.Interact.performed -= Interact;
    }

    public void StartFading()
    {
        LevelManager.Instance.CanMove = false;
        TaskBox.OnHideTask?.Invoke();
        
        // Movement is locked and the task hidden before the fade starts, so the player cannot walk
        // away during it.
        StartCoroutine(FadingCoroutine());
    }
    
    private IEnumerator FadingCoroutine()
    {
        yield return Fading.OnFadeIn?.Invoke();
        
        DialogueManager.OnShowDialogueText?.Invoke(finalDialogue);
    }
    
    private void MoveToNextChapter(DialogueTextSO endedDialogue)
    {
        // The finished event fires for every dialogue, so only finalDialogue moves on.
        if(endedDialogue != finalDialogue) return;
        
        SceneManager.LoadScene(2);
    }
}
