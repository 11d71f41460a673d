/*
 * Shows the task panel with the given text, or hides it, in response to the static OnDisplayTask
 * and OnHideTask events.
 */
using System;
using TMPro;
using UnityEngine;

public class TaskBox : MonoBehaviour
{
    public static Action<string> OnDisplayTask;
    public static Action OnHideTask;

    [SerializeField] private GameObject taskGameObject;
    [SerializeField] private TextMeshProUGUI taskText;

    /// <summary>
    /// It subscribes in Awake and unsubscribes in OnDestroy, so a disabled TaskBox still responds.
    /// </summary>
    private void Awake()
    {
        OnDisplayTask += DisplayTask;
        OnHideTask += HideTask;
    }

    private void OnDestroy()
    {
        OnDisplayTask -= DisplayTask;
        OnHideTask -= HideTask;
    }

    private void HideTask()
    {
        if (taskGameObject != null)
        {
            taskGameObject.SetActive(false);
        }
    }

    private void DisplayTask(string text)
    {
        // If either reference is missing, the call does nothing.
        if (taskGameObject != null && taskText != null)
        {
            taskText.text = text;

            taskGameObject.SetActive(true);
        }
    }
}
