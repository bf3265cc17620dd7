// Stand-in for TextMeshPro (TMPro): a UI text whose string, colour and style are kept for the game to read.
using UnityEngine.UI;

namespace TMPro
{
    public enum FontStyles { Normal = 0, Bold = 1, Strikethrough = 64 }

    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public FontStyles fontStyle;
    }
}
