// Stand-in for TextMeshPro's texts (TMP_Text, TextMeshProUGUI) and their link info: the string, colour and visible count, with <link> tags read from the text; nothing is drawn.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    // Not abstract, so [RequireComponent(typeof(TMP_Text))] can add one.
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected int m_maxVisibleCharacters = 99999;

        public virtual string text { get => m_text; set => m_text = value; }
        public void SetText(string sourceText) => text = sourceText;
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }
        public TMP_TextInfo textInfo => new TMP_TextInfo(m_text);
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_TextInfo
    {
        static readonly Regex tag = new Regex("<(/?)([A-Za-z#]\\w*)(?:=[\"']?([^\"'>]*)[\"']?)?[^>]*>");
        public TMP_LinkInfo[] linkInfo;
        internal int characterCount;

        // Rich-text tags are not characters; each <link=id>...</link> gives a TMP_LinkInfo over the visible characters it holds.
        internal TMP_TextInfo(string text)
        {
            text ??= "";
            var links = new List<TMP_LinkInfo>();
            int pos = 0, open = -1;
            string id = null;
            foreach (Match m in tag.Matches(text))
            {
                characterCount += m.Index - pos;
                pos = m.Index + m.Length;
                if (!m.Groups[2].Value.Equals("link", System.StringComparison.OrdinalIgnoreCase)) continue;
                if (m.Groups[1].Value == "") { open = characterCount; id = m.Groups[3].Value; }
                else if (open >= 0)
                {
                    links.Add(new TMP_LinkInfo { linkID = id, firstCharacter = open, length = characterCount - open });
                    open = -1;
                }
            }
            characterCount += text.Length - pos;
            linkInfo = links.ToArray();
        }
    }

    public struct TMP_LinkInfo
    {
        internal string linkID;
        internal int firstCharacter, length;
        public string GetLinkID() => linkID;
    }

    public static class TMP_TextUtilities
    {
        /// <summary>The index of the link under the point, or -1. With no layout engine, the visible characters are taken as spread evenly over the text's rect on one line.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            var info = text.textInfo;
            if (info.linkInfo.Length == 0 || !RectTransformUtility.ScreenPointToLocalPointInRectangle(text.rectTransform, position, camera, out var local)) return -1;
            var r = text.rectTransform.rect;
            if (!r.Contains(local)) return -1;
            int c = (int)((local.x - r.x) / r.width * info.characterCount);
            for (int i = 0; i < info.linkInfo.Length; i++)
                if (c >= info.linkInfo[i].firstCharacter && c < info.linkInfo[i].firstCharacter + info.linkInfo[i].length) return i;
            return -1;
        }
    }
}
