/*
 * Locks movement, waits for the screen fade-in to finish, then loads the scene at build index 3.
 * StartFading is reached through ClothesInteractionSO when the player interacts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClothesInteraction : ObjectInteraction
{
    public void StartFading()
    {
        LevelManager.Instance.CanMove = false;
        StartCoroutine(FadingCoroutine());
    }
    
    private IEnumerator FadingCoroutine()
    {
        // Waits for the returned fade sequence to finish. With no handler it yields null and waits
        // a single frame.
        yield return Fading.OnFadeIn?.Invoke();
        
        SceneManager.LoadScene(3);
    }
}
