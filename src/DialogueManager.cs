/*
 * Runs a dialogue from a DialogueTextSO, which starts when any code raises the static
 * OnShowDialogueText while this component is enabled. Each call to the public NextParagraph steps
 * forward through the dialogue. Two indices walk a two-level structure: the entry in DialogueTexts
 * and the line within that entry's PersonTexts. Starting sets the static IsDialogueActive flag and
 * frees the cursor. Stopping clears the flag, locks the cursor and raises OnDialogueFinished with
 * the finished asset.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;

public class DialogueManager : MonoBehaviour
{
    public static Action<DialogueTextSO> OnShowDialogueText;
    public static Action<DialogueTextSO> OnDialogueFinished;

    public static bool IsDialogueActive;

    [SerializeField] private TextMeshProUGUI textDialogue;
    [SerializeField] private TextMeshProUGUI personNameText;
    [SerializeField] private GameObject dialogueBox;

    [Space(10)]
    [SerializeField] private DialogueTextSO dialogueTextSO;

    private DialogueTextSO currentDialogue;
    private int currentDialogueIndex;
    private int currentPersonLineIndex;

    private void OnEnable()
    {
        OnShowDialogueText += StartDialogue;
    }

    private void OnDisable()
    {
        OnShowDialogueText -= StartDialogue;
    }

    public void NextParagraph()
    {
        // Moving past an entry's last line wraps to the next entry's first line. With entries of 2
        // and 1 lines, the calls go (0,1), then (1,0), then (2,0), and the last one ends the
        // dialogue.
        currentPersonLineIndex++;

        if (currentPersonLineIndex >= currentDialogue.DialogueTexts[currentDialogueIndex].PersonTexts.Length)
        { 
            currentDialogueIndex++; 
            currentPersonLineIndex = 0;
        }
            
        if (currentDialogueIndex >= currentDialogue.DialogueTexts.Count)
        {
            StopDialogue();
            return;
        }

        var useCursive = currentDialogue.DialogueTexts[currentDialogueIndex].PersonTexts[currentPersonLineIndex].UseCursive;

        textDialogue.fontStyle = useCursive ? FontStyles.Italic : FontStyles.Normal;
        textDialogue.text = currentDialogue.DialogueTexts[currentDialogueIndex].PersonTexts[currentPersonLineIndex].ParagraphText;
        personNameText.text = currentDialogue.DialogueTexts[currentDialogueIndex].Person.ToString();
    }

    private void StartDialogue(DialogueTextSO dialogue)
    {
        // An empty asset is logged and ignored, so any running dialogue and the cursor state stay
        // as they were.
        if (dialogue.DialogueTexts.Count == 0)
        {
            Debug.LogError("Dialogue is empty");
            return;
        }

        currentDialogueIndex = 0;
        currentPersonLineIndex = 0;

        IsDialogueActive = true;

        textDialogue.text = "";

        currentDialogue = dialogue;

        dialogueBox.SetActive(true);

        // Unlocks and shows the cursor for the dialogue, and StopDialogue locks and hides it
        // again.
        InitializeCursor(true);

        var useCursive = currentDialogue.DialogueTexts[currentDialogueIndex].PersonTexts[currentPersonLineIndex].UseCursive;

        textDialogue.fontStyle = useCursive? FontStyles.Italic : FontStyles.Normal;
        textDialogue.text = currentDialogue.DialogueTexts[currentDialogueIndex].PersonTexts[currentPersonLineIndex].ParagraphText;
        personNameText.text = currentDialogue.DialogueTexts[currentDialogueIndex].Person.ToString();
    }

    private void StopDialogue()
    {
        IsDialogueActive = false;

        dialogueBox.SetActive(false);

        // Listeners receive the finished asset, so they can tell which dialogue ended.
        OnDialogueFinished?.Invoke(currentDialogue);

        InitializeCursor(false);
    }

    [ContextMenu("Test")]
    private void Test()
    {
        StartDialogue(dialogueTextSO);
    }

    private void InitializeCursor(bool isVisible)
    {
        Cursor.lockState = isVisible? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = isVisible;
    }
}
