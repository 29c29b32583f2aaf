// Deep-linking stand-in (replaces FenriRio Universal Deep Linking): a received link with its query string parsed into key/value pairs.
using System;
using System.Collections.Generic;

namespace FenriRio.UniversalDeepLinking
{
    public class LinkActivation
    {
        public LinkActivation(string uri)
        {
            Uri = (uri ?? "").Trim();
            var start = Uri.IndexOf('?');
            var end = Uri.IndexOf('#', Math.Max(start, 0));
            RawQueryString = start < 0 ? "" : (end < 0 ? Uri.Substring(start + 1) : Uri.Substring(start + 1, end - start - 1));
            QueryString = new Dictionary<string, string>();
            foreach (var pair in RawQueryString.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var equals = pair.IndexOf('=');
                var key = System.Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
                QueryString[key] = equals < 0 ? "" : pair.Substring(equals + 1);
            }
        }

        public string Uri { get; }

        public string RawQueryString { get; }

        public Dictionary<string, string> QueryString { get; }
    }
}
