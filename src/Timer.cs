/*
 * Shows a countdown as a filled image. OnStartTimer fades the image in, then drains fillAmount
 * over the given seconds and raises Reset.OnRestart once it is empty. OnEndTimer stops whichever
 * coroutines were started and hides the image.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public static Action<float> OnStartTimer;
    public static Action OnEndTimer;

    [SerializeField] private Image timerImage;

    private Coroutine startTimerCoroutine;
    private Coroutine timerCoroutine;
    private float timeLeft;

    private void OnEnable()
    {
        OnStartTimer += StartTimer;
        OnEndTimer += EndTimer;
    }

    private void OnDisable()
    {
        OnStartTimer -= StartTimer;
        OnEndTimer -= EndTimer;
    }

    private void StartTimer(float time)
    {
        startTimerCoroutine = StartCoroutine(StartTimerCoroutine(time));
    }

    private IEnumerator StartTimerCoroutine(float time)
    {
        yield return StartCoroutine(FadeInTimer());

        timeLeft = time;
        timerImage.fillAmount = 1;

        timerCoroutine = StartCoroutine(TimerCoroutine());
    }

    private void EndTimer()
    {
        if (startTimerCoroutine != null)
        {
            // Stopped too, so a timer ended during its fade-in never starts the countdown.
            StopCoroutine(startTimerCoroutine);
        }

        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
        }

        // Hiding the image ends the timer without raising OnRestart.
        timerImage.enabled = false;
    }

    private IEnumerator TimerCoroutine()
    {
        while (timerImage.fillAmount > 0f)
        {
            // Each frame removes deltaTime / timeLeft of the fill. A 3 s timer loses a third per
            // second and empties after about 3 s.
            timerImage.fillAmount -= 1.0f / timeLeft * Time.deltaTime;

            yield return null;
        }

        Reset.OnRestart?.Invoke();
    }

    private IEnumerator FadeInTimer()
    {
        timerImage.color = new Color(timerImage.color.r, timerImage.color.g, timerImage.color.b, 0f);

        timerImage.enabled = true;

        // Alpha rises by deltaTime / 2 each frame and reaches 1 after about 2 s. A half-second
        // pause follows before the countdown begins.
        while (timerImage.color.a < 1f)
        {
            timerImage.color = new Color(
                timerImage.color.r,
                timerImage.color.g,
                timerImage.color.b,
                timerImage.color.a + Time.deltaTime / 2f
            );

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
    }

    [ContextMenu("Start Timer")]
    private void Test()
    {
        StartTimer(3f);
    }
}
