/*
 * A scene singleton that exposes the default and hand cursor textures. Whichever instance runs
 * Awake last becomes Instance.
 */
using UnityEngine;

public class MouseIcons : MonoBehaviour
{
    [SerializeField] private Texture2D defaultMouse;
    [SerializeField] private Texture2D handMouse;

    public static MouseIcons Instance { get; private set; }
    public Texture2D DefaultMouse => defaultMouse;
    public Texture2D HandMouse => handMouse;

    private void Awake()
    {
        Instance = this;
    }
}
