// Stand-in for Microsoft.Owin: the app builder that joins Func-style middleware into one pipeline.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Builder
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public class AppBuilder : IAppBuilder
    {
        private readonly List<Func<AppFunc, AppFunc>> _middleware = new List<Func<AppFunc, AppFunc>>();

        public IAppBuilder Use(object middleware, params object[] args)
        {
            var func = middleware as Func<AppFunc, AppFunc>;
            if (func == null)
                throw new NotSupportedException("Only Func<AppFunc, AppFunc> middleware is supported: " + middleware);
            _middleware.Add(func);
            return this;
        }

        /// <summary>
        /// The end of the pipeline answers 404 to what no middleware handled.
        /// </summary>
        public object Build(Type returnType)
        {
            AppFunc app = env =>
            {
                env["owin.ResponseStatusCode"] = 404;
                return Task.FromResult(0);
            };
            for (var i = _middleware.Count - 1; i >= 0; i--)
                app = _middleware[i](app);
            return app;
        }
    }
}
