// Stand-in for an MTXP gateway device: its web server's Ajax GOM services (GET reads, POST writes
// /ajax?uid=0xUID&inst=N), on the same objects as MTXP, with the login of the web password, and the
// firmware upload (POST /AJ).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace MtxpDevice
{
    public partial class MtxpDeviceServer
    {
        const uint WebChangePasswordObject = 0x36000E;
        const uint WebUserTypeObject = 0x36000F;
        const uint UpgradeStartObject = 0x1F0001;
        const uint UpgradeStatusObject = 0x1F0004;

        /// <summary>Serves the Ajax GOM services and /AJ on an HttpListener prefix such as http://10.0.0.2:80/.</summary>
        public void ServeHttp(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            lock (_open) _open.Add(listener);
            new Thread(() =>
            {
                try
                {
                    while (true)
                        Answer(listener.GetContext());
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true, Name = "MtxpDevice web" }.Start();
        }

        void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var request = context.Request;
                if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/AJ")
                {
                    Upload(request);
                    return;
                }
                if (request.Url.AbsolutePath != "/ajax")
                {
                    response.StatusCode = 404;
                    return;
                }
                var uid = Convert.ToUInt32(request.QueryString["uid"], 16);
                var instance = ushort.Parse(request.QueryString["inst"] ?? "0");
                byte[] reply;
                lock (_lock)
                {
                    if (request.HttpMethod == "POST")
                    {
                        var data = new MemoryStream();
                        request.InputStream.CopyTo(data);
                        reply = WebSet(uid, instance, data.ToArray());
                    }
                    else
                        reply = WebGet(uid, instance);
                }
                Console.WriteLine($"ajax {request.HttpMethod} {uid:X6}/{instance}");
                response.OutputStream.Write(reply, 0, reply.Length);
            }
            catch (MtxpExecException)
            {
                response.StatusCode = 404;
            }
            catch (Exception)
            {
                response.StatusCode = 400;
            }
            finally
            {
                response.Close();
            }
        }

        /// <summary>
        /// The firmware upload after the MTXP start (object 0x1F0001: length, buffer size): the "file"
        /// field of the multipart body, taken as the image when it has the announced length; the
        /// upgrade status (object 0x1F0004, byte 1) then reads 100.
        /// </summary>
        void Upload(HttpListenerRequest request)
        {
            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            var file = FilePart(body.ToArray(), request.ContentType);
            lock (_lock)
            {
                var start = State.GetObject(UpgradeStartObject, 0);
                if (file == null || start == null || BitConverter.ToInt32(start, 0) != file.Length)
                    throw new InvalidDataException("not the announced firmware");
                State.Image = file;
                State.SetObject(UpgradeStatusObject, 0, new byte[] { 0, 100 });
            }
            Console.WriteLine($"AJ upload {file.Length} bytes");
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

        byte[] WebGet(uint uid, ushort instance)
        {
            if (uid == WebUserTypeObject)
                return new[] { string.IsNullOrEmpty(State.Password) || State.LoginResult == 1 ? (byte)1 : (byte)0 };
            if (uid == WebPasswordObject)
                return new[] { State.LoginResult == 0xFF ? (byte)0 : State.LoginResult };
            return ObjGet(BitConverter.GetBytes(uid).Concat(BitConverter.GetBytes(instance)).Concat(BitConverter.GetBytes((ushort)1)).ToArray());
        }

        byte[] WebSet(uint uid, ushort instance, byte[] value)
        {
            if (uid == WebChangePasswordObject)
            {
                // Only a logged-in user may change it; a refused change answers with a byte.
                if (State.LoginResult != 1)
                    return new byte[] { 0xFF };
                State.Password = Encoding.UTF8.GetString(value);
                return new byte[0];
            }
            ObjSet(BitConverter.GetBytes(uid).Concat(BitConverter.GetBytes(instance)).Concat(BitConverter.GetBytes((ushort)value.Length)).Concat(value).ToArray());
            // A refused password answers with a byte, an accepted one or a logoff with nothing.
            return uid == WebPasswordObject && State.LoginResult == 0xFF ? new byte[] { 0xFF } : new byte[0];
        }
    }
}
