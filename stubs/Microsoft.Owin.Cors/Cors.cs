// Stand-in for Microsoft.Owin.Cors: answers CORS preflights and adds the CORS headers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Cors;

namespace Microsoft.Owin.Cors
{
    public class CorsOptions
    {
        /// <summary>
        /// Any origin, header and method, with credentials.
        /// </summary>
        public static CorsOptions AllowAll => new CorsOptions();

        public bool SupportsCredentials { get; set; } = true;
    }
}

namespace Owin
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public static class CorsExtensions
    {
        public static IAppBuilder UseCors(this IAppBuilder app, CorsOptions options)
        {
            return app.Use(new Func<AppFunc, AppFunc>(next => env => Handle(env, next, options)));
        }

        private static string Header(IDictionary<string, string[]> headers, string name)
        {
            return headers != null && headers.TryGetValue(name, out var v) ? v.FirstOrDefault() : null;
        }

        private static Task Handle(IDictionary<string, object> env, AppFunc next, CorsOptions options)
        {
            var context = new OwinContext(env);
            var origin = Header(context.Request.Headers, "Origin");
            if (origin == null)
                return next(env);

            var response = context.Response.Headers;
            response["Access-Control-Allow-Origin"] = new[] { origin };
            if (options.SupportsCredentials)
                response["Access-Control-Allow-Credentials"] = new[] { "true" };

            var preflightMethod = Header(context.Request.Headers, "Access-Control-Request-Method");
            if (context.Request.Method == "OPTIONS" && preflightMethod != null)
            {
                response["Access-Control-Allow-Methods"] = new[] { preflightMethod };
                var requestHeaders = Header(context.Request.Headers, "Access-Control-Request-Headers");
                if (requestHeaders != null)
                    response["Access-Control-Allow-Headers"] = new[] { requestHeaders };
                context.Response.StatusCode = 200;
                return Task.FromResult(0);
            }
            return next(env);
        }
    }
}
