// Stand-in for Swashbuckle.Core: a Swagger 2.0 document of the Web API routes and a page that lists them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Swashbuckle.Application
{
    public class SwaggerDocsConfig
    {
        internal string Version { get; private set; } = "v1";
        internal string Title { get; private set; } = "API";
        internal List<string> XmlCommentPaths { get; } = new List<string>();

        public void SingleApiVersion(string version, string title)
        {
            Version = version;
            Title = title;
        }

        public void IncludeXmlComments(string filePath)
        {
            XmlCommentPaths.Add(filePath);
        }
    }

    public class SwaggerEnabledConfiguration
    {
        private readonly HttpConfiguration _config;

        internal SwaggerEnabledConfiguration(HttpConfiguration config)
        {
            _config = config;
        }

        /// <summary>
        /// GET swagger/ui/index: a page that lists the operations of swagger/docs/{version}.
        /// </summary>
        public void EnableSwaggerUi()
        {
            _config.Routes.MapHttpRoute("swagger_ui", "swagger/ui/index", null, null, new SwaggerUiHandler());
        }
    }

    public static class HttpConfigurationExtensions
    {
        /// <summary>
        /// GET swagger/docs/{apiVersion}: the Swagger 2.0 document of the API explorer's routes.
        /// </summary>
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration config, Action<SwaggerDocsConfig> configure)
        {
            var docsConfig = new SwaggerDocsConfig();
            configure?.Invoke(docsConfig);
            config.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null, new SwaggerDocsHandler(config, docsConfig));
            return new SwaggerEnabledConfiguration(config);
        }
    }

    internal class SwaggerDocsHandler : HttpMessageHandler
    {
        private readonly HttpConfiguration _config;
        private readonly SwaggerDocsConfig _docsConfig;

        public SwaggerDocsHandler(HttpConfiguration config, SwaggerDocsConfig docsConfig)
        {
            _config = config;
            _docsConfig = docsConfig;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var summaries = ReadSummaries();
            var paths = new JObject();
            foreach (var api in _config.Services.GetApiExplorer().ApiDescriptions)
            {
                var path = "/" + api.RelativePath.Split('?')[0];
                var item = paths[path] as JObject ?? new JObject();
                var action = api.ActionDescriptor;
                var operation = new JObject
                {
                    ["tags"] = new JArray(action.ControllerDescriptor.ControllerName),
                    ["operationId"] = action.ControllerDescriptor.ControllerName + "_" + action.ActionName,
                    ["parameters"] = new JArray(api.ParameterDescriptions.Select(p => new JObject
                    {
                        ["name"] = p.Name,
                        ["in"] = p.Source == ApiParameterSource.FromBody ? "body" : (api.RelativePath.Contains("{" + p.Name + "}") ? "path" : "query"),
                        ["required"] = !(p.ParameterDescriptor?.IsOptional ?? true)
                    })),
                    ["responses"] = new JObject { ["200"] = new JObject { ["description"] = "OK" } }
                };
                var key = "M:" + action.ControllerDescriptor.ControllerType.FullName + "." + action.ActionName;
                var summary = summaries.FirstOrDefault(s => s.Key == key || s.Key.StartsWith(key + "(")).Value;
                if (summary != null)
                    operation["summary"] = summary;
                item[api.HttpMethod.Method.ToLowerInvariant()] = operation;
                paths[path] = item;
            }
            var doc = new JObject
            {
                ["swagger"] = "2.0",
                ["info"] = new JObject { ["version"] = _docsConfig.Version, ["title"] = _docsConfig.Title },
                ["host"] = request.RequestUri.Authority,
                ["schemes"] = new JArray(request.RequestUri.Scheme),
                ["paths"] = paths
            };
            var response = request.CreateResponse(HttpStatusCode.OK);
            response.Content = new StringContent(doc.ToString(), Encoding.UTF8, "application/json");
            return Task.FromResult(response);
        }

        private Dictionary<string, string> ReadSummaries()
        {
            var result = new Dictionary<string, string>();
            foreach (var path in _docsConfig.XmlCommentPaths.Where(File.Exists))
            {
                try
                {
                    foreach (var member in XDocument.Load(path).Descendants("member"))
                    {
                        var name = (string)member.Attribute("name");
                        var summary = member.Element("summary")?.Value.Trim();
                        if (name != null && summary != null)
                            result[name] = summary;
                    }
                }
                catch (Exception)
                {
                    // Not a doc-comment file.
                }
            }
            return result;
        }
    }

    internal class SwaggerUiHandler : HttpMessageHandler
    {
        private const string Page = @"<!DOCTYPE html>
<html><head><meta charset=""utf-8""><title>API</title></head>
<body><h1 id=""title"">API</h1><table id=""ops"" border=""1""></table>
<script>
fetch('../docs/v1').then(function (r) { return r.json(); }).then(function (doc) {
  document.getElementById('title').textContent = doc.info.title + ' ' + doc.info.version;
  var table = document.getElementById('ops');
  Object.keys(doc.paths).sort().forEach(function (path) {
    Object.keys(doc.paths[path]).forEach(function (method) {
      var row = table.insertRow();
      row.insertCell().textContent = method.toUpperCase();
      row.insertCell().textContent = path;
      row.insertCell().textContent = doc.paths[path][method].summary || '';
    });
  });
});
</script></body></html>";

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = request.CreateResponse(HttpStatusCode.OK);
            response.Content = new StringContent(Page, Encoding.UTF8, "text/html");
            return Task.FromResult(response);
        }
    }
}
