// Stand-in for Microsoft.AspNet.WebApi.Owin: UseWebApi hands each OWIN request to Web API's HttpServer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Hosting;
using Microsoft.Owin;

namespace Owin
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public static class WebApiAppBuilderExtensions
    {
        /// <summary>
        /// Requests that match no Web API route go on to the next middleware.
        /// </summary>
        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
        {
            var invoker = new HttpMessageInvoker(new HttpServer(configuration), true);
            return builder.Use(new Func<AppFunc, AppFunc>(next => env => Invoke(env, next, invoker)));
        }

        private static async Task Invoke(IDictionary<string, object> env, AppFunc next, HttpMessageInvoker invoker)
        {
            var context = new OwinContext(env);
            var owinRequest = context.Request;
            var request = new HttpRequestMessage(new HttpMethod(owinRequest.Method), owinRequest.Uri)
            {
                Content = new StreamContent(owinRequest.Body)
            };
            foreach (var header in owinRequest.Headers)
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            request.Properties["MS_OwinEnvironment"] = env;
            request.Properties["MS_OwinContext"] = context;
            request.Properties["MS_IsLocal"] = new Lazy<bool>(() => env.TryGetValue("server.IsLocal", out var l) && (bool)l);

            using (request)
            using (var response = await invoker.SendAsync(request, CancellationToken.None))
            {
                if (response.StatusCode == HttpStatusCode.NotFound &&
                    request.Properties.TryGetValue(HttpPropertyKeys.NoRouteMatched, out var noRoute) && noRoute is bool b && b)
                {
                    await next(env);
                    return;
                }

                context.Response.StatusCode = (int)response.StatusCode;
                env["owin.ResponseReasonPhrase"] = response.ReasonPhrase;
                var headers = response.Headers.AsEnumerable();
                if (response.Content != null)
                    headers = headers.Concat(response.Content.Headers);
                foreach (var header in headers)
                    context.Response.Headers[header.Key] = header.Value.ToArray();
                if (response.Content != null)
                    await response.Content.CopyToAsync(context.Response.Body);
            }
        }
    }
}
