// Stand-in for TextMesh Pro (TMPro.TMP_Text and TextMeshPro): state holders for text, colour and size that draw nothing;
// the preferred width is measured from the characters.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
        /// <summary>Extra room between characters, in hundredths of an em.</summary>
        public float characterSpacing { get; set; }

        /// <summary>Width of the text on one line in world units: an em is a tenth of the font size, an ASCII character takes
        /// half an em, any other a whole one.</summary>
        public float preferredWidth
        {
            get
            {
                float em = fontSize * 0.1f, w = 0f;
                foreach (char c in Visible(text)) w += (c < 0x80 ? em * 0.5f : em) + characterSpacing * 0.01f * em;
                return w;
            }
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
