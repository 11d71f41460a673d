/*
 * Runs the first chapter's opening and its timed hand-off to the mother scene. After the base fade
 * and music, it asks LevelDialogues to start the wake-up dialogue. LevelDialogues later runs
 * FreeTimeTimerCoroutine and subscribes ShowMother to OnFreeTimeEnded. When time runs out,
 * ShowMother locks movement, switches to the mother camera, swings the door open and starts the
 * mother dialogue.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

public class ChapterOneManager : LevelManager
{
    /// <summary>
    /// Static event, so it is shared by every instance and any subscriber that is left attached
    /// stays on it.
    /// </summary>
    public static Action OnFreeTimeEnded;
    
    [SerializeField] private GameObject door;
    [SerializeField] private Vector3 openDoorsVector;
    [SerializeField] private GameObject momCamera;
    [SerializeField] private GameObject bedCamera;
    
    [SerializeField] private float freeTime = 30f;

    public GameObject BedCamera => bedCamera;

    public GameObject MomCamera => momCamera;

    protected override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        await Task.Delay(500);
        
        levelDialogues.StartWakeupDialogue();
    }

    public IEnumerator FreeTimeTimerCoroutine()
    {
        float timeLeft = freeTime;
        // Counts down with scaled frame time, so with freeTime at 30 the event fires on the first
        // frame after 30 seconds of play.
        while (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            
            yield return null;
        }

        OnFreeTimeEnded?.Invoke();
    }

    public void ShowMother()
    {
        // ShowMother unsubscribes itself first, so a later OnFreeTimeEnded will not replay the
        // door and dialogue.
        OnFreeTimeEnded -= ShowMother;
        
        LevelManager.Instance.CanMove = false;

        momCamera.SetActive(true);
        
        // The door turns over one second while the mother dialogue is already showing.
        StartCoroutine(DoorAnimation(door.transform, openDoorsVector, 1f));
        
        levelDialogues.StartMotherDialogue();
    }
    
    private IEnumerator DoorAnimation(Transform door, Vector3 openDoorsVector, float duration)
    {
        Quaternion startRotation = door.localRotation;
        // The open pose is an absolute local Euler rotation, not an offset from the door's current
        // pose.
        Quaternion endRotation = Quaternion.Euler(openDoorsVector);

        float timeElapsed = 0f;

        while (timeElapsed < duration)
        {
            // With a duration of 1, a frame at 0.25 s puts the door a quarter of the way from the
            // start pose to the end pose.
            door.localRotation = Quaternion.Lerp(startRotation, endRotation, timeElapsed / duration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }

        // The loop exits before t reaches 1, so the end rotation is set explicitly.
        door.localRotation = endRotation;
    }
}
