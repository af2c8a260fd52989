using System;
using System.Collections.Generic;
using System.Text;
using Clone.Core.App.Backend;

namespace Clone.Core.App.Backend
{
    /// <summary>
    /// A request with a method and a form.
    /// <para>
    /// <see cref="HttpRequest"/> has nowhere to put a body. <c>HttpRequestEx</c>
    /// carries one, so a backend implementing <see cref="IHttpBackendEx"/> can
    /// send a POST.
    /// </para>
    /// <para>
    /// The query goes on the URL. The form goes in the body, urlencoded. The
    /// two are kept independent.
    /// </para>
    /// </summary>
    public sealed class HttpRequestEx
    {
        public HttpMethodKind Method { get; }
        public string Path { get; }
        public IReadOnlyList<KeyValuePair<string, string>> Query { get; }
        public IReadOnlyList<KeyValuePair<string, string>> Form { get; }

        public HttpRequestEx(HttpMethodKind method, string path,
            IEnumerable<KeyValuePair<string, string>> query = null,
            IEnumerable<KeyValuePair<string, string>> form = null)
        {
            // Both lists are copied, so a caller that later changes the sequence it passed in
            // cannot change this request.
            var q = query == null
                ? new List<KeyValuePair<string, string>>()
                : new List<KeyValuePair<string, string>>(query);
            var f = form == null
                ? new List<KeyValuePair<string, string>>()
                : new List<KeyValuePair<string, string>>(form);

            // Only a GET is checked: any other method may carry a form, and an empty form is
            // allowed on every method.
            if (method == HttpMethodKind.Get && f.Count > 0)
            {
                throw new ArgumentException("a GET carries no form fields", "form");
            }
            // Empty keys are rejected before anything is stored, so a request never exists with a
            // pair that would encode as "=value".
            foreach (var p in q)
            {
                if (string.IsNullOrEmpty(p.Key))
                {
                    throw new ArgumentException("a query key is empty", "query");
                }
            }
            foreach (var p in f)
            {
                if (string.IsNullOrEmpty(p.Key))
                {
                    throw new ArgumentException("a form key is empty", "form");
                }
            }

            // An empty or unrooted path is the same fault HttpRequest rejects:
            // normalise through it rather than restating the rule.
            Method = method;
            // HttpRequest is built only to reuse its path rule; the null query it gets is
            // discarded, and its exception surfaces from this constructor.
            Path = new HttpRequest(path, null).Path;
            Query = q;
            Form = f;
        }

        /// <summary>Wrap a plain GET. Nothing rides in the form.</summary>
        public static HttpRequestEx From(HttpRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            // The wrapped request keeps its query pairs in order; nothing is added to the form.
            return new HttpRequestEx(HttpMethodKind.Get, request.Path, request.Query);
        }

        public static HttpRequestEx Get(string path,
            IEnumerable<KeyValuePair<string, string>> query = null)
        {
            return new HttpRequestEx(HttpMethodKind.Get, path, query);
        }

        public static HttpRequestEx Post(string path,
            IEnumerable<KeyValuePair<string, string>> query,
            IEnumerable<KeyValuePair<string, string>> form)
        {
            return new HttpRequestEx(HttpMethodKind.Post, path, query, form);
        }

        /// <summary>A field whose value is the JSON form of <paramref name="value"/>.</summary>
        public static KeyValuePair<string, string> JsonField(string name, object value)
        {
            return new KeyValuePair<string, string>(name, Json.Serialize(value));
        }

        /// <summary>First value for a query key, or null.</summary>
        public string GetQuery(string name)
        {
            foreach (var p in Query)
            {
                // Keys compare ordinally and case-sensitively; a repeated key answers with its
                // first value only.
                if (p.Key == name) return p.Value;
            }
            return null;
        }

        /// <summary>First value for a form key, or null.</summary>
        public string GetForm(string name)
        {
            foreach (var p in Form)
            {
                if (p.Key == name) return p.Value;
            }
            return null;
        }

        /// <summary>
        /// Urlencode name=value pairs. UTF-8, RFC 3986 unreserved left as is,
        /// everything else as uppercase hex.
        /// </summary>
        public static string Encode(IEnumerable<KeyValuePair<string, string>> pairs)
        {
            var sb = new StringBuilder();
            foreach (var p in pairs)
            {
                // A separator goes before every pair but the first, so an empty sequence encodes
                // to "".
                if (sb.Length > 0) sb.Append('&');
                // A null value encodes like an empty one, giving "key=" rather than dropping the
                // pair.
                sb.Append(Escape(p.Key)).Append('=').Append(Escape(p.Value ?? ""));
            }
            return sb.ToString();
        }

        public static string Escape(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            // Escaping works on UTF-8 bytes, not chars, so "é" becomes "%C3%A9" and a space
            // becomes "%20", never "+".
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            var sb = new StringBuilder(bytes.Length + 8);
            foreach (byte b in bytes)
            {
                bool unreserved =
                    (b >= 'A' && b <= 'Z') || (b >= 'a' && b <= 'z') ||
                    (b >= '0' && b <= '9') ||
                    b == '-' || b == '_' || b == '.' || b == '~';
                if (unreserved)
                {
                    sb.Append((char)b);
                }
                else
                {
                    // High nibble, then low: byte 0x2F ('/') gives "%2F".
                    sb.Append('%').Append("0123456789ABCDEF"[b >> 4])
                      .Append("0123456789ABCDEF"[b & 0x0F]);
                }
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return Method.ToString().ToUpperInvariant() + " " + Path;
        }
    }
}
