// Stand-in for TMPro (TextMesh Pro): TMP_Text, TextMeshPro (3D), TextMeshProUGUI (UI), TextContainer,
// TextAlignmentOptions; plain local behaviour for the host and tests (text is stored, not drawn).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Top = 258,
        TopRight = 260,
        TopJustified = 264,
        Left = 513,
        Center = 514,
        Right = 516,
        Justified = 520,
        BottomLeft = 1025,
        Bottom = 1026,
        BottomRight = 1028,
        BottomJustified = 1032,
        BaselineLeft = 2049,
        Baseline = 2050,
        BaselineRight = 2052,
        MidlineLeft = 4097,
        Midline = 4098,
        MidlineRight = 4100,
        CaplineLeft = 8193,
        Capline = 8194,
        CaplineRight = 8196
    }

    // The text's box (TMP's old TextContainer): width and height are the RectTransform's size.
    public class TextContainer
    {
        readonly RectTransform m_RectTransform;

        public TextContainer(RectTransform rectTransform)
        {
            m_RectTransform = rectTransform;
        }

        public float width
        {
            get { return m_RectTransform.sizeDelta.x; }
            set { m_RectTransform.sizeDelta = new Vector2(value, m_RectTransform.sizeDelta.y); }
        }

        public float height
        {
            get { return m_RectTransform.sizeDelta.y; }
            set { m_RectTransform.sizeDelta = new Vector2(m_RectTransform.sizeDelta.x, value); }
        }
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_text = string.Empty;

        [SerializeField]
        protected float m_fontSize = 36f;

        [SerializeField]
        protected bool m_enableAutoSizing;

        [SerializeField]
        protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

        [NonSerialized]
        TextContainer m_textContainer;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        // The color's alpha.
        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; }
        }

        public TextContainer textContainer
        {
            get
            {
                if (m_textContainer == null)
                {
                    m_textContainer = new TextContainer(rectTransform);
                }
                return m_textContainer;
            }
        }
    }

    // The 3D text component (a mesh in the world, still with a RectTransform as in TMP).
    public class TextMeshPro : TMP_Text
    {
    }

    // The UI text component.
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
