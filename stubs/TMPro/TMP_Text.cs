// TextMeshPro stand-in (replaces TMPro): text components holding their text and margins; drawing does nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        public TMP_TextInfo textInfo => new TMP_TextInfo(text);
        public Vector4 margin { get; set; }
        public float fontSizeMax { get; set; } = 72f;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
