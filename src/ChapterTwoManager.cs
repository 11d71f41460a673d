/*
 * Runs the flashback chapter. Movement starts locked. After the base fade and music plus half a
 * second, the flashback dialogue starts through LevelDialogues. FadeOutCutscene, run later from
 * LevelDialogues, fades the cutscene image away over two seconds.
 */
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class ChapterTwoManager : LevelManager
{
    [SerializeField] private Image cutsceneImage;

    private void OnEnable()
    {
        // OnEnable runs after LevelManager's Awake on the same object, so this overrides the
        // level-based CanMove value.
        CanMove = false;
    }

    protected override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        await Task.Delay(500);
        
        levelDialogues.StartFlashBackDialogue();
    }

    public IEnumerator FadeOutCutscene()
    {
        float timeElapsed = 0f;
        
        Color color = cutsceneImage.color;

        while (timeElapsed < 2f)
        {
            timeElapsed += Time.deltaTime;

            // Alpha falls linearly from 1: at 0.5 s it is 0.75, and the clamp keeps the last
            // frame's overshoot at 0.
            color.a = Mathf.Clamp01(1f - (timeElapsed / 2f));
            
            cutsceneImage.color = color;

            yield return null;
        }

        // The image is disabled after reaching zero alpha.
        cutsceneImage.enabled = false;
    }
}
