/*
 * Fades an Image's alpha through two static events that return coroutines, which callers start or
 * yield on. If several Fading components are enabled, each subscriber's method is called, but only
 * the last one's enumerator is returned and run.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Fading : MonoBehaviour
{
    public static Func<IEnumerator> OnFadeIn;
    public static Func<IEnumerator> OnFadeOut;

    [SerializeField] private Image fadeImage;
    [SerializeField] private float fadeDuration = 1f;


    private void OnEnable()
    {
        OnFadeIn += FadeIn;
        OnFadeOut += FadeOut;
    }

    private void OnDisable()
    {
        OnFadeIn -= FadeIn;
        OnFadeOut -= FadeOut;
    }

    private IEnumerator FadeIn()
    {
        float elapsedTime = 0f;
        var color = fadeImage.color;

        color.a = 0f;
        fadeImage.color = color;
        fadeImage.enabled = true;

        while (color.a < 1f)
        {
            elapsedTime += Time.deltaTime;
            // Half a second into a 1 s fade, the alpha is 0.5. The clamp stops it at exactly 1,
            // which ends the loop.
            color.a = Mathf.Clamp01(elapsedTime / fadeDuration);

            fadeImage.color = color;

            yield return null;
        }
    }

    private IEnumerator FadeOut()
    {
        float elapsedTime = 0f;
        var color = fadeImage.color;

        color.a = 1f;
        fadeImage.color = color;
        fadeImage.enabled = true;

        yield return new WaitForSeconds(0.5f);

        while (color.a > 0f)
        {
            elapsedTime += Time.deltaTime;
            color.a = Mathf.Clamp01(1 - (elapsedTime / fadeDuration));

            fadeImage.color = color;

            yield return null;
        }

        // The image is disabled once it is transparent, whereas FadeIn leaves it enabled and
        // opaque.
        fadeImage.enabled = false;
    }
}
