// Stand-in for Microsoft.Owin.Hosting: WebApp.Start runs the startup class's pipeline on an HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Owin.Builder;
using Owin;

namespace Microsoft.Owin.Hosting
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public static class WebApp
    {
        /// <summary>
        /// Creates TStartup, calls its Configuration(IAppBuilder) and serves the pipeline on url until
        /// the returned handle is disposed. A listener that cannot start is thrown inside a
        /// TargetInvocationException, as the real host loader does.
        /// </summary>
        public static IDisposable Start<TStartup>(string url)
        {
            var builder = new AppBuilder();
            var startup = Activator.CreateInstance(typeof(TStartup));
            typeof(TStartup).GetMethod("Configuration", new[] { typeof(IAppBuilder) }).Invoke(startup, new object[] { builder });
            var app = (AppFunc)builder.Build(typeof(AppFunc));

            var server = new OwinHttpListenerServer(app);
            try
            {
                server.Start(url);
            }
            catch (HttpListenerException ex)
            {
                throw new TargetInvocationException(ex);
            }
            return server;
        }
    }

    internal class OwinHttpListenerServer : IDisposable
    {
        private readonly AppFunc _app;
        private readonly HttpListener _listener = new HttpListener();

        public OwinHttpListenerServer(AppFunc app)
        {
            _app = app;
        }

        public void Start(string url)
        {
            var uri = new Uri(url.Replace("*", "localhost").Replace("+", "localhost"));
            var prefix = url.EndsWith("/") ? url : url + "/";
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            PathBase = uri.AbsolutePath.TrimEnd('/');
            Task.Run(AcceptLoop);
        }

        private string PathBase { get; set; }

        private async Task AcceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    if (!_listener.IsListening) return;
                    continue;
                }
                var _ = Task.Run(() => Process(context));
            }
        }

        private async Task Process(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var requestHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in request.Headers.AllKeys)
                requestHeaders[key] = request.Headers.GetValues(key);
            var responseHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            var body = new MemoryStream();

            var path = request.Url.AbsolutePath;
            if (PathBase.Length > 0 && path.StartsWith(PathBase, StringComparison.OrdinalIgnoreCase))
                path = path.Substring(PathBase.Length);

            var env = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                { "owin.Version", "1.0" },
                { "owin.RequestMethod", request.HttpMethod },
                { "owin.RequestScheme", request.Url.Scheme },
                { "owin.RequestPathBase", PathBase },
                { "owin.RequestPath", path },
                { "owin.RequestQueryString", request.Url.Query.TrimStart('?') },
                { "owin.RequestProtocol", "HTTP/" + request.ProtocolVersion },
                { "owin.RequestHeaders", requestHeaders },
                { "owin.RequestBody", request.InputStream },
                { "owin.ResponseHeaders", responseHeaders },
                { "owin.ResponseBody", body },
                { "owin.CallCancelled", CancellationToken.None },
                { "server.RemoteIpAddress", request.RemoteEndPoint?.Address.ToString() },
                { "server.RemotePort", request.RemoteEndPoint?.Port.ToString() },
                { "server.LocalIpAddress", request.LocalEndPoint?.Address.ToString() },
                { "server.LocalPort", request.LocalEndPoint?.Port.ToString() },
                { "server.IsLocal", request.IsLocal },
            };

            try
            {
                await _app(env);
                response.StatusCode = env.TryGetValue("owin.ResponseStatusCode", out var status) ? (int)status : 200;
                if (env.TryGetValue("owin.ResponseReasonPhrase", out var reason) && reason != null)
                    response.StatusDescription = (string)reason;
                foreach (var header in responseHeaders)
                {
                    if (header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        response.ContentType = header.Value.FirstOrDefault();
                    else if (header.Key.Equals("Location", StringComparison.OrdinalIgnoreCase))
                        response.RedirectLocation = header.Value.FirstOrDefault();
                    else
                        foreach (var value in header.Value)
                            response.AddHeader(header.Key, value);
                }
                if (responseHeaders.TryGetValue("Content-Length", out var length) && request.HttpMethod == "HEAD")
                    response.ContentLength64 = long.Parse(length.First());
                else
                    response.ContentLength64 = body.Length;
                if (request.HttpMethod != "HEAD")
                {
                    body.Position = 0;
                    await body.CopyToAsync(response.OutputStream);
                }
            }
            catch (Exception)
            {
                try { response.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }

        public void Dispose()
        {
            try
            {
                _listener.Stop();
                _listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
