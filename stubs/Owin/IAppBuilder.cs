// Stand-in for the Owin package: the app builder interface of the OWIN pipeline.
using System;

namespace Owin
{
    /// <summary>
    /// Collects middleware. A middleware is a Func&lt;AppFunc, AppFunc&gt; with
    /// AppFunc = Func&lt;IDictionary&lt;string, object&gt;, Task&gt; (the OWIN environment).
    /// </summary>
    public interface IAppBuilder
    {
        IAppBuilder Use(object middleware, params object[] args);

        /// <summary>
        /// Joins the middleware in the order they were added; returnType is the AppFunc type.
        /// </summary>
        object Build(Type returnType);
    }
}
