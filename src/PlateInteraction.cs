/*
 * Plate interaction that leads to the sister scene. PlateInteractionSO shows the plate by the
 * front door and calls SisterAction. The coroutine hides two objects, switches to the door camera,
 * locks movement, swings the door to 90 degrees of yaw over one second and then shows the sister
 * dialogue. When that dialogue ends, the screen fades in and the scene at build index 4 loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlateInteraction : ObjectInteraction
{
    [SerializeField] private GameObject door;
    [SerializeField] private GameObject doorCamera;
    [SerializeField] private GameObject plateFrontDoor;

    [SerializeField] private GameObject ss;
    [SerializeField] private GameObject ss1;


    [SerializeField] private DialogueTextSO sisterDialogue;
    
    public GameObject PlateFrontDoor => plateFrontDoor;

    /// <summary>
    /// Returns this component's own GameObject.
    /// </summary>
    public GameObject PlateOnTable => gameObject;

    private void OnEnable()
    {
        DialogueManager.OnDialogueFinished += SisterDialogueEnded;
    }

    private void OnDisable()
    {
        DialogueManager.OnDialogueFinished -= SisterDialogueEnded;
    }

    /// <summary>
    /// The coroutine runs on this component, so disabling it cancels the sequence.
    /// </summary>
    public void SisterAction() => StartCoroutine(SisterCoroutine());

    private IEnumerator SisterCoroutine()
    {
        ss.SetActive(false);
        ss1.SetActive(false);
        doorCamera.SetActive(true);
        // Movement stays locked from here until the scene changes.
        LevelManager.Instance.CanMove = false;

        // Yielding the nested IEnumerator runs the whole door swing before the dialogue appears.
        yield return DoorAnimation(door.transform, new Vector3(0, 90, 0), 1f);

        DialogueManager.OnShowDialogueText?.Invoke(sisterDialogue);
    }
    
    private IEnumerator DoorAnimation(Transform door, Vector3 openDoorsVector, float duration)
    {
        Quaternion startRotation = door.localRotation;
        // The target is an absolute local rotation, not an offset from the door's current pose.
        Quaternion endRotation = Quaternion.Euler(openDoorsVector);

        float timeElapsed = 0f;

        while (timeElapsed < duration)
        {
            // For example, at 0.25 s of 1 s the door is a quarter of the way to the open pose.
            door.localRotation = Quaternion.Lerp(startRotation, endRotation, timeElapsed / duration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }

        // The loop exits before t reaches 1, so the open pose is set explicitly.
        door.localRotation = endRotation;
    }
    
    private void SisterDialogueEnded(DialogueTextSO endedDialogue)
    {
        // Only the sister dialogue ending starts the transition.
        if(sisterDialogue == endedDialogue) StartCoroutine(FadingCoroutine());
    }
    
    private IEnumerator FadingCoroutine()
    {
        // Waits for the fade sequence. With no handler it yields null and waits one frame.
        yield return Fading.OnFadeIn?.Invoke();
        
        SceneManager.LoadScene(4);
    }
}
