/*
 * Copies the player's position onto this transform every frame while LevelManager.Instance.CanMove
 * is true, so the camera stays put while movement is locked.
 */
using UnityEngine;

public class PlayerCameraPosition : MonoBehaviour
{
    [SerializeField] private Transform playerPosition;

    void Update()
    {
        if (!LevelManager.Instance.CanMove) return;

        transform.position = playerPosition.position;
    }
}
