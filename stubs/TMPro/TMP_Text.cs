// Stand-in for TextMesh Pro's TMP_Text, TextMeshProUGUI, TextMeshPro and TMP_TextInfo (a Unity package,
// not available here). Nothing is drawn: the text, colour, size and visible-character count are kept,
// and textInfo/preferred sizes are worked out from the text with its rich-text tags taken out
// (a <sprite> tag counts as one character, <br> as a line break).
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
    public class TMP_TextInfo {
        /// <summary>Characters shown, spaces and line breaks included, tags not.</summary>
        public int characterCount;
        public int lineCount;
    }

    public abstract class TMP_Text : MaskableGraphic, ILayoutElement {
        static readonly Regex Tag = new Regex(@"<(/?)([A-Za-z#][^<>]*)>");

        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected bool m_isRichText = true;

        public virtual string text {
            get => m_text;
            set => m_text = value;
        }

        public void SetText(string sourceText) => text = sourceText;

        public float fontSize {
            get => m_fontSize;
            set => m_fontSize = value;
        }

        /// <summary>How many characters (from the start) are shown.</summary>
        public int maxVisibleCharacters {
            get => m_maxVisibleCharacters;
            set => m_maxVisibleCharacters = value;
        }

        public bool richText {
            get => m_isRichText;
            set => m_isRichText = value;
        }

        /// <summary>The text as laid out: tags removed, each sprite one character.</summary>
        string Parsed() {
            var source = m_text ?? "";
            if (!m_isRichText) return source;
            return Tag.Replace(source, m => {
                string name = m.Groups[2].Value.ToLowerInvariant();
                if (m.Groups[1].Value.Length == 0 && name.StartsWith("sprite")) return "\uFFFC";
                if (name == "br") return "\n";
                return "";
            });
        }

        /// <summary>Worked out from the current text each time it is read.</summary>
        public TMP_TextInfo textInfo {
            get {
                var parsed = Parsed();
                return new TMP_TextInfo {
                    characterCount = parsed.Length,
                    lineCount = parsed.Length == 0 ? 0 : parsed.Split('\n').Length
                };
            }
        }

        /// <summary>Nothing to rebuild: textInfo always follows the text.</summary>
        public void ForceMeshUpdate() { }

        // No font is loaded: a character is taken as half the font size wide and a line 1.2 sizes high.
        public float preferredWidth {
            get {
                int longest = 0;
                foreach (var line in Parsed().Split('\n')) longest = Mathf.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }

        public float preferredHeight => textInfo.lineCount * fontSize * 1.2f;

        public void CalculateLayoutInputHorizontal() { }
        public void CalculateLayoutInputVertical() { }
        public float minWidth => 0;
        public float flexibleWidth => -1;
        public float minHeight => 0;
        public float flexibleHeight => -1;
        public int layoutPriority => 0;
    }

    /// <summary>Text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Text in the world, drawn by its own renderer.</summary>
    public class TextMeshPro : TMP_Text {
        [SerializeField] int m_sortingOrder;

        public int sortingOrder {
            get => m_sortingOrder;
            set => m_sortingOrder = value;
        }
    }
}
