/*
 * Reloads the configured scene after a screen fade whenever the static OnRestart is raised while
 * this is enabled. Timer raises it when its countdown runs out.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Reset : MonoBehaviour
{
    public static Action OnRestart;

    [Header("Prologue level index")]
    [SerializeField] private int levelIndex;

    private void OnEnable()
    {
        OnRestart += RestartStory;
    }

    private void OnDisable()
    {
        OnRestart -= RestartStory;
    }

    private void RestartStory()
    {
        StartCoroutine(RestartStoryCoroutine());
    }

    private IEnumerator RestartStoryCoroutine()
    {
        yield return Fading.OnFadeIn?.Invoke();

        SceneManager.LoadScene(levelIndex);
    }
}
