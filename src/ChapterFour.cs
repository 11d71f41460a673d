/*
 * Opens the chapter by waiting half a second, fading the music in over three seconds and showing
 * its dialogue. When that same dialogue reports finished, it starts the screen fade-out, turns on
 * object interaction and movement, and posts the clothing task.
 */
using System.Threading.Tasks;
using UI;
using UnityEngine;

public class ChapterFour : LevelManager
{
    [SerializeField] private DialogueTextSO dialogue;

    private void OnEnable()
    {
        DialogueManager.OnDialogueFinished += DialogueEnded;
    }

    private void OnDisable()
    {
        DialogueManager.OnDialogueFinished -= DialogueEnded;
    }

    /// <summary>
    /// This override does not call base, so LevelManager's start-of-level screen fade-out is held
    /// back until the dialogue ends.
    /// </summary>
    protected override async Task InitializeAsync()
    {
        await Task.Delay(500);
        
        volumeFader.FadeIn(3);

        DialogueManager.OnShowDialogueText?.Invoke(dialogue);
    }

    private void DialogueEnded(DialogueTextSO endedDialogue)
    {
        // The finished event fires for every dialogue, so only this chapter's asset triggers the
        // hand-off.
        if (endedDialogue == dialogue)
        {
            StartCoroutine(Fading.OnFadeOut?.Invoke());
            
            ObjectInteraction.CanInteract = true;
            
            TaskBox.OnDisplayTask?.Invoke("Put on some clothes.");
            
            LevelManager.Instance.CanMove = true;
        }
    }
}
