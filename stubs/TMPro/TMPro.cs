// Stand-in for TextMeshPro: text components keep their text, colour/alpha, font size and flags.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }

    public enum TextAlignmentOptions
    {
        TopLeft, Top, TopRight, TopJustified, Left, Center, Right, Justified, BottomLeft, Bottom, BottomRight, BottomJustified, Midline, Baseline
    }

    /// <summary>
    /// TextMeshPro declares TMP_Text abstract; here it is concrete and builds no text mesh.
    /// </summary>
    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public float fontSize = 36f;
        public TMP_FontAsset font;
        public bool enableWordWrapping = true;
        public bool isOverlay;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;

        public float alpha
        {
            get => color.a;
            set => color = new Color(color.r, color.g, color.b, value);
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
