using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.Chat.Wire;

namespace Clone.Core.App.Backend
{
    /// <summary>
    /// One request to the API server: a path such as "login/gameLogin.do" and its query pairs.
    /// <para>
    /// The path rule: surrounding spaces and leading slashes are dropped, so "/user/x.do" and
    /// "user/x.do" are one path; an empty path, or one that is a whole URL, is refused.
    /// </para>
    /// </summary>
    public sealed class HttpRequest
    {
        readonly List<KeyValuePair<string, string>> _query;

        public string Path { get; }
        public IReadOnlyList<KeyValuePair<string, string>> Query { get { return _query; } }

        public HttpRequest(string path, IDictionary<string, string> query)
        {
            string p = (path ?? "").Trim().TrimStart('/');
            if (p.Length == 0) throw new ArgumentException("a request needs a path", "path");
            if (p.Contains("://")) throw new ArgumentException("a request path is relative to the API host: " + path, "path");
            Path = p;
            _query = query == null
                ? new List<KeyValuePair<string, string>>()
                : new List<KeyValuePair<string, string>>(query);
        }

        /// <summary>First value for a query key, or null.</summary>
        public string Get(string key)
        {
            foreach (var p in _query)
            {
                if (p.Key == key) return p.Value;
            }
            return null;
        }

        public override string ToString()
        {
            return Path;
        }
    }

    /// <summary>The server's answer: its JSON body, or the transport failure that stood in its way.</summary>
    public sealed class HttpResponse
    {
        public bool NetworkError { get; }
        public string ErrorMessage { get; }
        public string Body { get; }

        HttpResponse(bool networkError, string body, string error)
        {
            NetworkError = networkError;
            Body = body;
            ErrorMessage = error;
        }

        public static HttpResponse Ok(string body)
        {
            return new HttpResponse(false, body ?? "", null);
        }

        public static HttpResponse Failure(string message)
        {
            return new HttpResponse(true, null, message ?? "");
        }
    }

    /// <summary>
    /// The server's envelope <c>{"ret":…,"msg":…,"data":{…}}</c>, read from its text.
    /// <para>
    /// <see cref="Ret"/> is <c>int.MinValue</c> when there was no body, the body was not JSON, or it
    /// had no readable "ret".
    /// </para>
    /// </summary>
    public sealed class ServerReply
    {
        public int Ret { get; private set; } = int.MinValue;
        public string Msg { get; private set; } = "";
        public JsonObject Data { get; private set; }

        public bool Success { get { return Ret == ServerReturnCode.Success; } }

        /// <summary>A failure that carries no text to show.</summary>
        public bool Silent { get { return !Success && Msg.Length == 0; } }

        public static ServerReply Parse(string body)
        {
            var reply = new ServerReply();
            if (string.IsNullOrEmpty(body)) return reply;
            object root;
            try
            {
                root = ChatJsonReader.Parse(body);
            }
            catch (ChatFormatException)
            {
                return reply;
            }
            var o = root as JsonObject;
            if (o == null) return reply;
            if (o.TryGet("ret", out object ret))
            {
                if (ret is long l && l >= int.MinValue && l <= int.MaxValue) reply.Ret = (int)l;
                else if (ret is string s && int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int r)) reply.Ret = r;
            }
            if (o.TryGet("msg", out object msg) && msg != null)
            {
                reply.Msg = msg as string ?? Convert.ToString(msg, CultureInfo.InvariantCulture);
            }
            if (o.TryGet("data", out object data)) reply.Data = data as JsonObject;
            return reply;
        }

        /// <summary>A field of <see cref="Data"/> as text, or null when absent.</summary>
        public string Text(string key)
        {
            if (Data == null || !Data.TryGet(key, out object v) || v == null) return null;
            return v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>A whole-number field of <see cref="Data"/>; text holding a number counts too.</summary>
        public long? Long(string key)
        {
            if (Data == null || !Data.TryGet(key, out object v)) return null;
            if (v is long l) return l;
            if (v is double d && d == Math.Floor(d) && d >= long.MinValue && d <= long.MaxValue) return (long)d;
            if (v is string s && long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long p)) return p;
            return null;
        }
    }
}
