// Stand-in for Microsoft.Owin.StaticFiles: serves GET/HEAD requests from an IFileSystem.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;
using Microsoft.Owin.StaticFiles.ContentTypes;

namespace Microsoft.Owin.StaticFiles.ContentTypes
{
    public interface IContentTypeProvider
    {
        bool TryGetContentType(string subpath, out string contentType);
    }

    /// <summary>
    /// Content types by file extension, for the file types of a web client.
    /// </summary>
    public class FileExtensionContentTypeProvider : IContentTypeProvider
    {
        public IDictionary<string, string> Mappings { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html" }, { ".htm", "text/html" }, { ".css", "text/css" },
            { ".js", "application/javascript" }, { ".json", "application/json" }, { ".xml", "text/xml" },
            { ".txt", "text/plain" }, { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" },
            { ".gif", "image/gif" }, { ".ico", "image/x-icon" }, { ".svg", "image/svg+xml" },
            { ".woff", "application/font-woff" }, { ".woff2", "font/woff2" }, { ".ttf", "application/x-font-ttf" },
            { ".pdf", "application/pdf" }, { ".zip", "application/zip" }
        };

        public bool TryGetContentType(string subpath, out string contentType)
        {
            return Mappings.TryGetValue(Path.GetExtension(subpath) ?? "", out contentType);
        }
    }
}

namespace Microsoft.Owin.StaticFiles
{
    public class StaticFileResponseContext
    {
        public IOwinContext OwinContext { get; internal set; }
        public IFileInfo File { get; internal set; }
    }

    public class StaticFileOptions
    {
        public PathString RequestPath { get; set; } = PathString.Empty;
        public IFileSystem FileSystem { get; set; }
        public IContentTypeProvider ContentTypeProvider { get; set; } = new FileExtensionContentTypeProvider();
        public string DefaultContentType { get; set; } = "application/octet-stream";
        public bool ServeUnknownFileTypes { get; set; }
        public Action<StaticFileResponseContext> OnPrepareResponse { get; set; }
    }
}

namespace Owin
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public static class StaticFileExtensions
    {
        public static IAppBuilder UseStaticFiles(this IAppBuilder builder, StaticFileOptions options)
        {
            return builder.Use(new Func<AppFunc, AppFunc>(next => env => Serve(env, next, options)));
        }

        private static async Task Serve(IDictionary<string, object> env, AppFunc next, StaticFileOptions options)
        {
            var context = new OwinContext(env);
            var method = context.Request.Method;
            if ((method == "GET" || method == "HEAD") &&
                context.Request.Path.StartsWithSegments(options.RequestPath, out var subpath) &&
                options.FileSystem != null &&
                options.FileSystem.TryGetFileInfo(subpath.Value, out var file) && !file.IsDirectory)
            {
                string contentType = null;
                if (options.ContentTypeProvider.TryGetContentType(subpath.Value, out contentType) || options.ServeUnknownFileTypes)
                {
                    options.OnPrepareResponse?.Invoke(new StaticFileResponseContext { OwinContext = context, File = file });
                    context.Response.StatusCode = 200;
                    context.Response.ContentType = contentType ?? options.DefaultContentType;
                    context.Response.ContentLength = file.Length;
                    context.Response.Headers["Last-Modified"] = new[] { file.LastModified.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture) };
                    if (method == "GET")
                    {
                        using (var stream = file.CreateReadStream())
                            await stream.CopyToAsync(context.Response.Body);
                    }
                    return;
                }
            }
            await next(env);
        }
    }
}
