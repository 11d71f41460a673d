/*
 * Reveals the menu by fading the image out and fades the volume in on start. Loading the first
 * scene runs the reverse fades before switching scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private VolumeFader volumeFader;

    private void Start()
    {
        StartCoroutine(Fading.OnFadeOut?.Invoke());

        volumeFader.FadeIn(3f);
    }

    public void LoadFirstScene()
    {
        StartCoroutine(LoadSceneCoroutine());
    }

    public void Quit()
    {
        Application.Quit();
    }

    private IEnumerator LoadSceneCoroutine()
    {
        yield return Fading.OnFadeIn?.Invoke();

        volumeFader.FadeOut(3f);

        // Waits 2.5 s of the 3 s volume fade, then loads build index 1.
        yield return new WaitForSeconds(2.5f);

        SceneManager.LoadScene(1);
    }
}
