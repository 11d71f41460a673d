using System;

/// <summary>
/// One speaker's entry in a DialogueTextSO: who speaks and the lines, shown one at a time.
/// </summary>
[Serializable]
public class DialogueText
{
    public Person Person;
    public PersonText[] PersonTexts;
}

[Serializable]
public class PersonText
{
    public string ParagraphText;
    public bool UseCursive;
}

public enum Person
{
    Me,
    Mother,
    Sister,
    Father
}
