/*
 * Swaps the cursor to the hand texture from MouseIcons and tints the button's graphic with its
 * highlighted color while the pointer is over it. On exit it restores the default cursor and the
 * normal color.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonClick : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Button button;

    private void Awake()
    {
        // A Button must be on the same GameObject, since both pointer handlers read its graphic
        // and colors.
        button = GetComponent<Button>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Cursor.SetCursor(
            MouseIcons.Instance.HandMouse,
            Vector2.zero, 
            CursorMode.Auto
        );

        button.targetGraphic.color = button.colors.highlightedColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Cursor.SetCursor(
            null,
            Vector2.zero,
            CursorMode.Auto
        );

        button.targetGraphic.color = button.colors.normalColor;
    }
}
