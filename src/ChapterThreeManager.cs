/*
 * Runs the third chapter's delayed monologue. Enabling the component blocks object interaction and
 * starts a 20-second timer. When the timer ends, movement locks and the inner monologue shows.
 * Once that monologue finishes, the plate prompt and task appear and interaction and movement come
 * back.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ChapterThreeManager : LevelManager
{
    [SerializeField] private DialogueTextSO innerMonolog;
    
    [SerializeField] private GameObject interactionObject;
    [SerializeField] private TextMeshProUGUI intText;

    private void OnEnable()
    {
        // While this is false, ObjectInteraction triggers ignore the player, so the plate cannot
        // be used before the monologue.
        ObjectInteraction.CanInteract = false;
        
        StartCoroutine(StartTimer());
        DialogueManager.OnDialogueFinished += DialogueEnded;
    }

    private void OnDisable()
    { 
        DialogueManager.OnDialogueFinished -= DialogueEnded;
    }

    private IEnumerator StartTimer()
    {
        float timeElapsed = 0;

        // The wait is fixed at 20 seconds of scaled time, independent of any serialized setting.
        while (timeElapsed < 20f)
        {
            timeElapsed += Time.deltaTime;
            
            yield return null;
        }
        
        LevelManager.Instance.CanMove = false;
        
        DialogueManager.OnShowDialogueText?.Invoke(innerMonolog);
    }

    private void DialogueEnded(DialogueTextSO endedDialogue)
    { 
        // Other dialogues finishing are ignored, so only the monologue restores control.
        if (endedDialogue == innerMonolog)
        {
            intText.text = "[E] to move the plate.";
            
            TaskBox.OnDisplayTask?.Invoke("Find and move the plate.");
            
            ObjectInteraction.CanInteract = true;
            
            LevelManager.Instance.CanMove = true;
        }
    }
}
