/*
 * Fades an AudioSource on the same object in or out over a given time. Each call cancels any fade
 * already running, then lerps the volume from its current level to the target. The source starts
 * playing when a fade-in begins and stops once a fade-out reaches zero. Without an AudioSource,
 * both calls do nothing after the Awake error.
 */
using UnityEngine;

public class VolumeFader : MonoBehaviour
{
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            Debug.LogError("VolumeFader requires an AudioSource component!");
        }
    }

    public void FadeIn(float duration)
    {
        if (audioSource != null)
        {
            // Cancelling first keeps a fade-in from fighting a fade-out still in progress.
            StopAllCoroutines();
            audioSource.Play();
            StartCoroutine(FadeVolume(1f, duration));
        }
    }

    public void FadeOut(float duration)
    {
        if (audioSource != null)
        {
            StopAllCoroutines();
            StartCoroutine(FadeVolume(0f, duration));
        }
    }

    private System.Collections.IEnumerator FadeVolume(float targetVolume, float duration)
    {
        // Starting from the current volume means a fade interrupted halfway resumes from that
        // level.
        float startVolume = audioSource.volume;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            // For example, from 0.2 toward 1 over 2 s, the volume at 1 s is 0.6. Mathf.Lerp clamps
            // the overshoot on the last frame.
            audioSource.volume = Mathf.Lerp(startVolume, targetVolume, elapsedTime / duration);
            yield return null;
        }

        // The target is set exactly, since the loop may end short of or past the duration.
        audioSource.volume = targetVolume;

        // If fading out completely, stop the audio source
        if (Mathf.Approximately(targetVolume, 0f))
        {
            audioSource.Stop();
        }
    }
}
