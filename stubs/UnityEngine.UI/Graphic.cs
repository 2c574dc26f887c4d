// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Text, Image and RawImage: state holders (colour, text, sprite, fill)
// that draw nothing; Text measures its preferred width from its characters.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color mColor = Color.white;
        private Material mMaterial;

        public virtual Color color { get { return mColor; } set { mColor = value; } }
        /// <summary>The material drawn with (a default one is made on first use).</summary>
        public virtual Material material
        {
            get { if (mMaterial == null) mMaterial = new Material { name = "Default UI Material" }; return mMaterial; }
            set { mMaterial = value; }
        }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        private static readonly Regex sRichTag = new Regex("<[^<>]*>");
        /// <summary>The characters a text shows: rich-text tags take no room.</summary>
        internal static string Visible(string text) { return sRichTag.Replace(text ?? "", ""); }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;

        /// <summary>Width of the text on one line in pixels: half the font size for an ASCII character, the font size for any other.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float w = 0f;
                foreach (char c in Visible(text)) w += c < 0x80 ? fontSize * 0.5f : fontSize;
                return w;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite { get; set; }
        public Type type { get; set; } = Type.Simple;
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        private float mFillAmount = 1f;
        public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
