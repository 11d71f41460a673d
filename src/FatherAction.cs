/*
 * Starts the ending sequence the first time something enters this trigger. It begins the screen
 * fade-in, waits three seconds, starts a three-second music fade-out and then loads the scene at
 * build index 5.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;


public class FatherAction : MonoBehaviour
{
    [SerializeField] private VolumeFader volumeFader;

    private bool isTriggered;

    private void OnTriggerEnter(Collider other)
    {
        // The sequence runs once, whichever colliders enter after the first.
        if (isTriggered) return;
        isTriggered = true;

        BlackScreen();
    }

    private async void BlackScreen()
    {
        // The fade runs as a coroutine alongside the delay below, not before it.
        StartCoroutine(Fading.OnFadeIn?.Invoke());

        // Task.Delay counts real milliseconds, independent of Unity's time scale.
        await Task.Delay(3000);
        
        volumeFader.FadeOut(3);

        SceneManager.LoadScene(5);
    }
}
