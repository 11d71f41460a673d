/*
 * An asset, creatable from the editor, that holds the ordered dialogue entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DialogueTextSO", menuName = "DialogueText")]
public class DialogueTextSO : ScriptableObject
{
    public List<DialogueText> DialogueTexts;
}
