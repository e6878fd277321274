// Stand-in for UnityEngine.GUI, GUIStyle and GUIContent (Unity's immediate-mode GUI), as PSBoot uses them.
// The host has no immediate-mode screen, so drawing calls draw nothing; GUIStyle measures text with a
// plain fixed-width estimate (half the font size per character).
using System;

namespace UnityEngine
{
    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
        }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
        }
    }

    [Serializable]
    public class GUIContent
    {
        [SerializeField] string m_Text = "";

        public GUIContent()
        {
        }

        public GUIContent(string text)
        {
            m_Text = text;
        }

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    [Serializable]
    public class GUIStyle
    {
        [SerializeField] int m_FontSize;
        [SerializeField] bool m_WordWrap;

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        /// <summary>
        /// Unity measures with the font. Here two unwrapped 13-point lines give ceil(2 × 13 × 1.15)
        /// = 30.
        /// </summary>
        public float CalcHeight(GUIContent content, float width)
        {
            float size = m_FontSize > 0 ? m_FontSize : 13f;
            float charWidth = size * 0.5f;
            int lines = 0;
            foreach (string line in (content.text ?? "").Split('\n'))
            {
                if (m_WordWrap && width > 0f)
                    lines += Math.Max(1, (int)Math.Ceiling(line.Length * charWidth / width));
                else
                    lines += 1;
            }
            return (float)Math.Ceiling(lines * size * 1.15f);
        }
    }
}
