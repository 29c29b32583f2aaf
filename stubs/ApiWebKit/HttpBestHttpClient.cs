// ApiWebKit stand-in (replaces hg.ApiWebKit's BestHTTP provider, BestHTTP cookies and WAK helpers): the transport over System.Net.Http.HttpClient.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Cookies;
using hg.ApiWebKit.core.http;
using WAK.Utils;

namespace hg.ApiWebKit.providers
{
    public class HttpBestHttpClient
    {
        private static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler
        {
            AutomaticDecompression = DecompressionMethods.All,
            UseCookies = false
        })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        internal static async Task<HttpResponse> Send(HttpRequest request, CancellationToken cancel)
        {
            var model = request.RequestModelResult;
            var watch = Stopwatch.StartNew();
            using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancel);
            timeout.CancelAfter(TimeSpan.FromSeconds(model.Timeout > 0 ? model.Timeout : 60));
            try
            {
                var uri = new Uri(UriUtility.Clean(model.Uri));
                using var message = new HttpRequestMessage(new HttpMethod(model.Verb), uri) { Content = Content(model) };
                foreach (var header in model.Headers)
                {
                    if (!header.Key.Equals("Content-Encoding", StringComparison.OrdinalIgnoreCase))
                    {
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                if (model.Accept != null)
                {
                    message.Headers.TryAddWithoutValidation("Accept", model.Accept);
                }
                var cookies = CookieJar.HeaderFor(uri);
                if (cookies != null)
                {
                    message.Headers.TryAddWithoutValidation("Cookie", cookies);
                }
                using var answer = await Client.SendAsync(message, timeout.Token);
                var data = await answer.Content.ReadAsByteArrayAsync(timeout.Token);
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var header in answer.Headers.Concat(answer.Content.Headers))
                {
                    headers[header.Key] = string.Join(", ", header.Value);
                }
                return new HttpResponse(request, watch.Elapsed.TotalSeconds, headers, null, Encoding.UTF8.GetString(data), data,
                    (HttpStatusCode)answer.StatusCode);
            }
            catch (Exception e)
            {
                return new HttpResponse(request, watch.Elapsed.TotalSeconds, new Dictionary<string, string>(), e.Message, "",
                    new byte[0], 0);
            }
        }

        private static HttpContent Content(HttpRequestModel model)
        {
            if (model.Form.Count > 0)
            {
                return new FormUrlEncodedContent(model.Form);
            }
            if (model.Body == null)
            {
                return null;
            }
            var gzip = model.Headers.TryGetValue("Content-Encoding", out var encoding) && encoding == "gzip";
            var body = model.Body;
            if (gzip)
            {
                using var packed = new MemoryStream();
                using (var zip = new GZipStream(packed, CompressionLevel.Fastest))
                {
                    zip.Write(body, 0, body.Length);
                }
                body = packed.ToArray();
            }
            var content = new ByteArrayContent(body);
            content.Headers.TryAddWithoutValidation("Content-Type", model.ContentType ?? "application/json");
            if (gzip)
            {
                content.Headers.ContentEncoding.Add("gzip");
            }
            return content;
        }
    }
}

namespace BestHTTP.Cookies
{
    public class Cookie
    {
        public Cookie(Uri uri, string name, string value, long maxAge = -1, bool isSession = true)
        {
            Domain = uri.Host;
            Name = name;
            Value = value;
            MaxAge = maxAge;
            IsSession = isSession;
        }

        public string Domain { get; }
        public string Name { get; }
        public string Value { get; }
        public long MaxAge { get; }
        public bool IsSession { get; }
    }

    public static class CookieJar
    {
        private static readonly List<Cookie> Cookies = new List<Cookie>();

        public static void Set(Cookie cookie)
        {
            lock (Cookies)
            {
                Cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain);
                Cookies.Add(cookie);
            }
        }

        /// <summary>
        /// Cookies are matched only by exact host, with no parent-domain, path or expiry checks,
        /// and MaxAge and IsSession are stored but never read. BestHTTP's cookie jar, in contrast,
        /// also sends a cookie to subdomains of its domain, honours its path and drops cookies that
        /// have expired.
        /// </summary>
        internal static string HeaderFor(Uri uri)
        {
            lock (Cookies)
            {
                var matching = Cookies.Where(c => string.Equals(c.Domain, uri.Host, StringComparison.OrdinalIgnoreCase)).ToList();
                return matching.Count == 0 ? null : string.Join("; ", matching.Select(c => c.Name + "=" + c.Value));
            }
        }
    }
}

namespace WAK
{
    public class WWWForm
    {
    }
}

namespace WAK.Utils
{
    public static class UriUtility
    {
        public static string Combine(string baseUri, string path)
        {
            if (string.IsNullOrEmpty(baseUri) || Regex.IsMatch(path, "^[a-zA-Z][a-zA-Z0-9+.-]*://"))
            {
                return path;
            }
            return baseUri.TrimEnd('/') + "/" + path.TrimStart('/');
        }

        public static string Clean(string uri)
        {
            var scheme = uri.IndexOf("://", StringComparison.Ordinal);
            var start = uri.IndexOf('/', scheme < 0 ? 0 : scheme + 3);
            if (start < 0)
            {
                return uri;
            }
            var query = uri.IndexOf('?', start);
            var end = query < 0 ? uri.Length : query;
            return uri.Substring(0, start) + Regex.Replace(uri.Substring(start, end - start), "/{2,}", "/") + uri.Substring(end);
        }
    }
}
