/*
 * Wardrobe interactable. Awake writes its prompt text. When WardrobeInteractionSO calls Fade, the
 * screen fades in and the scene at build index 6 loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WardrobeInteraction : ObjectInteraction
{
    private void Awake()
    {
        // Awake runs before the base Start publishes this label as the shared InteractionText.
        interactionText.text = "Press E to open wardrobe";
    }

    public void Fade() => StartCoroutine(FadingCoroutine());

    private IEnumerator FadingCoroutine()
    {
        // Waits for the fade sequence. With no handler it yields null and waits one frame.
        yield return Fading.OnFadeIn?.Invoke();
        
        SceneManager.LoadScene(6);
    }
}
