// Stand-in for the game's servers: the HTTPS front of the API server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.Logging;
using HttpRequest = Clone.Core.App.Backend.HttpRequest;
using HttpResponse = Clone.Core.App.Backend.HttpResponse;

namespace Clone.Stubs.GameServer
{
    /// <summary>
    /// HTTPS on loopback in front of an <see cref="IHttpBackend"/>: every request's query and
    /// urlencoded form become one <see cref="HttpRequest"/>, and the backend's body is the answer.
    /// A path with a raw handler (a body that is not a form, such as an uploaded picture) goes to it
    /// instead.
    /// </summary>
    public sealed class HttpsFront : IAsyncDisposable
    {
        readonly WebApplication _app;
        readonly Dictionary<string, Func<HttpRequest, byte[], string, byte[]>> _raw =
            new Dictionary<string, Func<HttpRequest, byte[], string, byte[]>>(StringComparer.Ordinal);

        public int Port { get; private set; }

        public HttpsFront(IHttpBackend backend, LocalCa ca, int port)
        {
            // No configuration file watcher: it would keep the process alive after Main returns.
            var builder = WebApplication.CreateSlimBuilder(new[] { "--hostBuilder:reloadConfigOnChange=false" });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, listen =>
                listen.UseHttps(new HttpsConnectionAdapterOptions
                {
                    ServerCertificate = ca.Leaf,
                    ServerCertificateChain = new X509Certificate2Collection(ca.Ca),
                })));
            _app = builder.Build();
            _app.Run(context => Answer(context, backend));
        }

        /// <summary>A handler for a path whose body is raw bytes; it answers with the bytes to send.</summary>
        public void RegisterRaw(string path, Func<HttpRequest, byte[], string, byte[]> handler)
        {
            lock (_raw) _raw[path] = handler;
        }

        public async Task StartAsync()
        {
            await _app.StartAsync();
            foreach (string address in _app.Urls) Port = new Uri(address).Port;
        }

        async Task Answer(HttpContext context, IHttpBackend backend)
        {
            var pairs = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var q in context.Request.Query) pairs[q.Key] = q.Value.ToString();
            string path = context.Request.Path.Value ?? "/";
            byte[] body;
            using (var into = new MemoryStream())
            {
                await context.Request.Body.CopyToAsync(into);
                body = into.ToArray();
            }
            Func<HttpRequest, byte[], string, byte[]> raw;
            lock (_raw) _raw.TryGetValue(path.TrimStart('/'), out raw);
            if (raw == null && context.Request.HasFormContentType)
            {
                // The form rides beside the query; a key in both keeps the form's value.
                var form = System.Web.HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
                foreach (string f in form.AllKeys)
                {
                    if (f != null) pairs[f] = form[f];
                }
            }
            byte[] answer;
            string type = "application/json; charset=utf-8";
            try
            {
                var request = new HttpRequest(path, pairs);
                if (raw != null)
                {
                    answer = raw(request, body, context.Request.ContentType);
                    if (answer == null)
                    {
                        context.Response.StatusCode = 404;
                        return;
                    }
                    if (answer.Length > 0 && answer[0] != (byte)'{') type = "application/octet-stream";
                }
                else
                {
                    HttpResponse r = backend.Send(request);
                    answer = Encoding.UTF8.GetBytes(r.Body ?? "");
                }
            }
            catch (ArgumentException e)
            {
                context.Response.StatusCode = 400;
                answer = Encoding.UTF8.GetBytes(e.Message);
                type = "text/plain";
            }
            context.Response.ContentType = type;
            await context.Response.Body.WriteAsync(answer);
        }

        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }
}
