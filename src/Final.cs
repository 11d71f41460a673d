/*
 * Runs the final scene as a chain of dialogues. Awake waits for the screen fade-out and shows
 * father1. Its end fades the screen in and shows father2. The end of father2 waits half a second
 * and shows end, and the end of that dialogue activates the END object. Each step is driven by the
 * shared dialogue-finished event, so the order depends on the dialogues completing in turn.
 */
using System.Collections;
using UnityEngine;

public class Final : MonoBehaviour
{
    [SerializeField] private DialogueTextSO father1;
    [SerializeField] private DialogueTextSO father2;
    [SerializeField] private DialogueTextSO end;
    
    [SerializeField] private GameObject END;


    private void OnEnable()
    {
        DialogueManager.OnDialogueFinished += DialogueEnded;
    }

    private void OnDisable()
    {
        DialogueManager.OnDialogueFinished -= DialogueEnded;
    }

    private void Awake()
    {
        // Starting here means the opening runs even before OnEnable subscribes the handler.
        StartCoroutine(OpeningCoroutine());
    }

    private IEnumerator OpeningCoroutine()
    {
        // Waits for the fade sequence to finish. With no handler it yields null and waits a single
        // frame.
        yield return Fading.OnFadeOut?.Invoke();
        DialogueManager.OnShowDialogueText?.Invoke(father1);
    }

    /// <summary>
    /// Any dialogue other than these three is ignored.
    /// </summary>
    private void DialogueEnded(DialogueTextSO endedDialogue)
    {
        if (endedDialogue == father1)
        {
            StartCoroutine(Father());
        }
        else if (endedDialogue == father2)
        {
            // Cancels any coroutine still running on this component, so only one delayed end
            // dialogue can be pending.
            StopAllCoroutines();
            StartCoroutine(EndDialogueCoroutine());
        }
        else if(endedDialogue == end)
        {
            // Also cancels a pending EndDialogueCoroutine before END appears.
            StopAllCoroutines();
            END.SetActive(true);
        }
    }

    private IEnumerator Father()
    {
        // The screen fades in completely before father2 appears.
        yield return Fading.OnFadeIn?.Invoke();
        DialogueManager.OnShowDialogueText?.Invoke(father2);
    }
    
    private IEnumerator EndDialogueCoroutine()
    {
        // A half-second gap between father2 closing and the end dialogue opening.
        yield return new WaitForSeconds(.5f);
        DialogueManager.OnShowDialogueText?.Invoke(end);
    }
}
