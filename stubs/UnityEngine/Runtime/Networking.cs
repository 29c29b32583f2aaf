// Engine stand-in (replaces Unity's UnityEngine.Networking): URL escaping of UnityWebRequest, and WWWForm building a url-encoded body.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public static string EscapeURL(string s) => s == null ? null : WebUtility.UrlEncode(s);

        public static string UnEscapeURL(string s) => s == null ? null : WebUtility.UrlDecode(s);
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        internal IReadOnlyList<KeyValuePair<string, string>> Fields => fields;
    }
}
