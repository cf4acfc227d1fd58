// Stand-in for Microsoft.Owin: typed access to the OWIN environment of one request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IDictionary<string, object> Environment { get; }
        IOwinRequest Request { get; }
        IOwinResponse Response { get; }
    }

    public interface IOwinRequest
    {
        string Method { get; }
        string Scheme { get; }
        PathString PathBase { get; }
        PathString Path { get; }
        string QueryString { get; }
        IDictionary<string, string[]> Headers { get; }
        Stream Body { get; }
        Uri Uri { get; }
        string RemoteIpAddress { get; }
    }

    public interface IOwinResponse
    {
        int StatusCode { get; set; }
        IDictionary<string, string[]> Headers { get; }
        Stream Body { get; }
        string ContentType { get; set; }
        long? ContentLength { get; set; }
    }

    public class OwinContext : IOwinContext
    {
        public OwinContext(IDictionary<string, object> environment)
        {
            Environment = environment;
            Request = new OwinRequest(environment);
            Response = new OwinResponse(environment);
        }

        public IDictionary<string, object> Environment { get; }
        public IOwinRequest Request { get; }
        public IOwinResponse Response { get; }
    }

    public class OwinRequest : IOwinRequest
    {
        private readonly IDictionary<string, object> _env;

        public OwinRequest(IDictionary<string, object> environment)
        {
            _env = environment;
        }

        private T Get<T>(string key) => _env.TryGetValue(key, out var value) ? (T)value : default(T);

        public string Method => Get<string>("owin.RequestMethod");
        public string Scheme => Get<string>("owin.RequestScheme");
        public PathString PathBase => new PathString(Get<string>("owin.RequestPathBase"));
        public PathString Path => new PathString(Get<string>("owin.RequestPath"));
        public string QueryString => Get<string>("owin.RequestQueryString");
        public IDictionary<string, string[]> Headers => Get<IDictionary<string, string[]>>("owin.RequestHeaders");
        public Stream Body => Get<Stream>("owin.RequestBody");
        public string RemoteIpAddress => Get<string>("server.RemoteIpAddress");

        public Uri Uri
        {
            get
            {
                var host = Headers != null && Headers.TryGetValue("Host", out var h) ? h.FirstOrDefault() : "localhost";
                var query = string.IsNullOrEmpty(QueryString) ? "" : "?" + QueryString;
                return new Uri(Scheme + "://" + host + PathBase + Path + query);
            }
        }
    }

    public class OwinResponse : IOwinResponse
    {
        private readonly IDictionary<string, object> _env;

        public OwinResponse(IDictionary<string, object> environment)
        {
            _env = environment;
        }

        public int StatusCode
        {
            get => _env.TryGetValue("owin.ResponseStatusCode", out var v) ? (int)v : 200;
            set => _env["owin.ResponseStatusCode"] = value;
        }

        public IDictionary<string, string[]> Headers => (IDictionary<string, string[]>)_env["owin.ResponseHeaders"];
        public Stream Body => (Stream)_env["owin.ResponseBody"];

        public string ContentType
        {
            get => Headers.TryGetValue("Content-Type", out var v) ? v.FirstOrDefault() : null;
            set => Headers["Content-Type"] = new[] { value };
        }

        public long? ContentLength
        {
            get => Headers.TryGetValue("Content-Length", out var v) && long.TryParse(v.FirstOrDefault(), out var l) ? l : (long?)null;
            set
            {
                if (value.HasValue) Headers["Content-Length"] = new[] { value.Value.ToString() };
                else Headers.Remove("Content-Length");
            }
        }
    }
}
