/*
 * Base scene controller that the chapter managers extend. Awake publishes the object as the static
 * Instance and sets CanMove, which is false only for Cutscene1. Start awaits the virtual
 * InitializeAsync. By default that starts the screen fade-out, waits half a second and fades the
 * music in over three seconds. Subclasses extend this by calling base or replace it.
 */
using System;
using System.Threading.Tasks;
using UI;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    [SerializeField] private LevelsEnum level;
    [SerializeField] protected VolumeFader volumeFader;
    [SerializeField] protected LevelDialogues levelDialogues;

    /// <summary>
    /// The most recently awakened manager; other scripts read CanMove through it.
    /// </summary>
    public static LevelManager Instance { get; private set; }

    public LevelsEnum Level => level;
    
    /// <summary>
    /// Read by the camera scripts each frame and toggled by the chapter scripts to freeze the
    /// player.
    /// </summary>
    public bool CanMove = true;

    private void Awake()
    {
        Instance = this;
        CanMove = level != LevelsEnum.Cutscene1;
    }

    protected virtual async Task InitializeAsync()
    {
        // The returned IEnumerator runs as a coroutine, while the delay below proceeds without
        // waiting for it.
        StartCoroutine(Fading.OnFadeOut?.Invoke());
        await Task.Delay(500);
        
        volumeFader.FadeIn(3);
    }
    
    /// <summary>
    /// Unity cannot await Start, so the virtual initialization chain runs from here as async void.
    /// </summary>
    protected async void Start()
    {
        await InitializeAsync();
    }
}
