// TextMeshPro stand-in: the links of a text (<link="id">); nothing is laid out, so a point on a text meets its first link.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        /// <summary>
        /// Ignores position and camera, unlike TextMeshPro's hit test.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => text.textInfo.linkCount > 0 ? 0 : -1;
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo;
        public int linkCount;

        internal TMP_TextInfo(string text)
        {
            linkInfo = Regex.Matches(text, "<link=\"?([^\">]*)\"?>").Select(m => new TMP_LinkInfo { id = m.Groups[1].Value }).ToArray();
            linkCount = linkInfo.Length;
        }
    }

    public struct TMP_LinkInfo
    {
        internal string id;

        public string GetLinkID() => id;
    }
}
