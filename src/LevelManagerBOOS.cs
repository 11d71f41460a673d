/*
 * Level manager that sets CanMove to true when enabled, after Awake has run its level-based check.
 */
using UnityEngine;

public class LevelManagerBOOS : LevelManager
{
    private void OnEnable()
    {
        CanMove = true;
    }
}
