// A plain stand-in for the Unity engine: UI images, buttons, texts, pointer events and audio. Nothing is
// drawn or played; the host prints what they hold.
using UnityEngine.UI;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false by itself when a
        /// clip that does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    namespace UI
    {
        public class Image : Behaviour
        {
            public Color color = new Color(1, 1, 1, 1);
            public float fillAmount = 1;
        }

        public struct ColorBlock
        {
            public Color normalColor;
            public Color highlightedColor;
        }

        public class Button : Behaviour
        {
            public Image targetGraphic;
            public ColorBlock colors;
        }
    }

    namespace EventSystems
    {
        public class PointerEventData
        {
        }

        public interface IPointerEnterHandler
        {
            void OnPointerEnter(PointerEventData eventData);
        }

        public interface IPointerExitHandler
        {
            void OnPointerExit(PointerEventData eventData);
        }
    }
}

namespace TMPro
{
    public enum FontStyles
    {
        Normal,
        Italic
    }

    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public FontStyles fontStyle;
    }
}
