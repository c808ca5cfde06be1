// Small replacement for TextMesh Pro, written from the game's calls: the text component's base (text, page, size, line info).
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Holds the text; colour and rect come from the Graphic. Nothing is drawn, so sizes come from a plain
    /// metric: a character is half an em wide and a line one em high, at fontSize.
    /// </summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly Regex RichTextTag = new Regex("<[^>]*>");

        [SerializeField]
        protected string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public float fontSize = 36f;

        /// <summary>The page shown, counted from 1.</summary>
        public int pageToDisplay = 1;

        public virtual float preferredWidth
        {
            get
            {
                var width = 0;
                foreach (var line in GetTextInfo(text).lineInfo)
                    width = Mathf.Max(width, line.characterCount);
                return width * fontSize * 0.5f;
            }
        }

        public virtual float preferredHeight { get { return GetTextInfo(text).lineCount * fontSize; } }

        public virtual float flexibleWidth { get { return -1f; } }

        public virtual float flexibleHeight { get { return -1f; } }

        public virtual int layoutPriority { get { return 0; } }

        /// <summary>
        /// Lines of the given text as laid out without wrapping: split at line feeds, rich-text tags not
        /// counted as characters. Empty text has no lines.
        /// </summary>
        public TMP_TextInfo GetTextInfo(string text)
        {
            var lines = string.IsNullOrEmpty(text) ? new string[0] : RichTextTag.Replace(text, string.Empty).Split('\n');
            var info = new TMP_TextInfo { lineCount = lines.Length, lineInfo = new TMP_LineInfo[lines.Length] };
            for (int i = 0; i < lines.Length; i++)
                info.lineInfo[i].characterCount = lines[i].Length;
            return info;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_TextInfo
    {
        public int lineCount;
        public TMP_LineInfo[] lineInfo;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
    }
}
