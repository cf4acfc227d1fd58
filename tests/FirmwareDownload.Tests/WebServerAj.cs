using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace FirmwareDownload.Tests
{
    /// <summary>
    /// The device's web server end of the HTTP firmware upload: takes POST /AJ (multipart/form-data)
    /// on port 80 of the stand-in's address and keeps the bytes of the "file" field.
    /// </summary>
    sealed class WebServerAj : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();

        public WebServerAj(IPAddress ip)
        {
            _listener.Prefixes.Add($"http://{ip}:80/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public byte[] Firmware { get; private set; }

        void Serve()
        {
            try
            {
                while (true)
                {
                    var context = _listener.GetContext();
                    var body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    var ok = context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/AJ";
                    if (ok)
                        Firmware = FilePart(body.ToArray(), context.Request.ContentType);
                    context.Response.StatusCode = ok && Firmware != null ? 200 : 400;
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>The content of the part named "file", or null.</summary>
        static byte[] FilePart(byte[] body, string contentType)
        {
            var boundary = contentType.Split(';').Select(x => x.Trim()).First(x => x.StartsWith("boundary=")).Substring(9).Trim('"');
            var text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
            foreach (var part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                var headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0 || !(part.Substring(0, headerEnd).Contains("name=file") || part.Substring(0, headerEnd).Contains("name=\"file\"")))
                    continue;
                var content = part.Substring(headerEnd + 4);
                return Encoding.GetEncoding("ISO-8859-1").GetBytes(content.Substring(0, content.Length - 2));
            }
            return null;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
