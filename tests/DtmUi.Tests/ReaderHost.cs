using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Protocols.DeBus;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;

namespace DtmUi.Tests
{
    /// <summary>
    /// Does the DTM's part for the RFID test screen: each CommandRequestMessage is framed as a DeBus
    /// command frame (059 converter) for the DeBus reader stand-in, in this process or (Started) as
    /// DeBusReader.exe on a pty, and its answer frame comes back decoded as CommandResponseMessage.
    /// </summary>
    internal sealed class ReaderHost : IDtmUiMessaging, IDisposable
    {
        public readonly DeBusReader.Reader Reader = new DeBusReader.Reader();
        public readonly List<CommandRequestMessage> Requests = new List<CommandRequestMessage>();
        /// <summary>Commands the device refuses (answers with device error 0x20 instead of handling them).</summary>
        public readonly HashSet<int> Refused = new HashSet<int>();
        /// <summary>Commands the device refuses once, the first time they come.</summary>
        public readonly HashSet<int> RefusedOnce = new HashSet<int>();

        private readonly ConcurrentQueue<DeBusMessage> _received = new ConcurrentQueue<DeBusMessage>();
        private readonly DeBusMessageConverter _converter;
        private Process _socat, _program;
        private FileStream _line;
        private string _pty;

        public ReaderHost()
        {
            _converter = new DeBusMessageConverter(_received, new List<DeBusMessage>());
        }

        /// <summary>Starts DeBusReader.exe with the given options on a pty pair; the requests go over the line.</summary>
        public static ReaderHost Started(string options)
        {
            var host = new ReaderHost();
            var pty = host._pty = Path.Combine(Path.GetTempPath(), "DtmUiTests_" + Guid.NewGuid().ToString("N"));
            host._socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={pty}.host pty,raw,echo=0,link={pty}.reader") { UseShellExecute = false });
            var end = DateTime.Now.AddSeconds(5);
            while (!(File.Exists(pty + ".host") && File.Exists(pty + ".reader")) && DateTime.Now < end)
                Thread.Sleep(20);
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeBusReader.exe");
            host._program = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" --serial {pty}.reader {options}") { UseShellExecute = false, RedirectStandardOutput = true });
            host._program.StandardOutput.ReadLine();
            // Separate streams: one FileStream that both reads and writes a tty writes read bytes back.
            var input = new FileStream(pty + ".host", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            host._line = new FileStream(pty + ".host", FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            new Thread(() =>
            {
                var buffer = new byte[256];
                int n;
                try
                {
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                        host._converter.ReceiveRawData(buffer.Take(n).ToArray());
                }
                catch (IOException) { }
            }) { IsBackground = true }.Start();
            return host;
        }

        private CommandResponseMessage Transact(CommandRequestMessage request)
        {
            lock (Requests)
            {
                Requests.Add(request);
                if (Refused.Contains(request.CommandNumber) || RefusedOnce.Remove(request.CommandNumber))
                    return new CommandResponseMessage(request.CommandNumber, new byte[0], 0x20, 1, 0, string.Empty, Reader.Address);
                var frame = _converter.EncodeCommandFrame(new DeBusMessage { Destination = Reader.Address, Source = 1, Command = (byte)request.CommandNumber, Data = request.Buffer });
                if (_line != null)
                {
                    _line.Write(frame, 0, frame.Length);
                    _line.Flush();
                }
                else
                {
                    foreach (var raw in Reader.Receive(frame))
                        _converter.ReceiveRawData(raw);
                }
                DeBusMessage reply;
                var end = DateTime.Now.AddSeconds(2);
                while (!_received.TryDequeue(out reply) && DateTime.Now < end)
                    Thread.Sleep(5);
                if (reply == null)
                    return new CommandResponseMessage(0xFF, new byte[0], 0, 0, 1000, "timeout", 1);
                return new CommandResponseMessage(reply.Command, reply.Data ?? new byte[0], reply.Error, 1, 0, string.Empty, reply.Source);
            }
        }

        public void Dispose()
        {
            foreach (var process in new[] { _program, _socat }.Where(p => p != null))
            {
                try { process.Kill(); } catch (InvalidOperationException) { }
                process.WaitForExit(5000);
            }
            _line?.Dispose();
            if (_pty != null)
            {
                File.Delete(_pty + ".host");
                File.Delete(_pty + ".reader");
            }
        }

        public IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback)
        {
            return BeginSendMessages(requestMessages, progress, callback, null);
        }

        public IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback, object asyncState)
        {
            var task = Task.Run(() =>
            {
                var responses = new FdtList<DtmResponseMessage>();
                foreach (var request in requestMessages.OfType<CommandRequestMessage>())
                    responses.Add(Transact(request));
                return responses;
            });
            task.ContinueWith(t => callback?.Invoke(t));
            return task;
        }

        public FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult)
        {
            return ((Task<FdtList<DtmResponseMessage>>)asyncResult).Result;
        }
    }

    /// <summary>Texts are their ids.</summary>
    internal sealed class KeyResources : IResourceServer
    {
        public event EventHandler<ResourceIsMissingArgs> OnResourceIsMissing;
        public string GetText(string id) => id;
        public string GetFile(string id) => id;
        public Image GetImage(string id) => null;
        public bool SetFile(string id, string value) => false;
        public bool SetImage(string id, string value) => false;
        public bool SetText(string id, string value) => false;
        public void SetLanguage(int languageId) { }
        public void SetLanguage(CultureInfo culture) { }
        public void ClearCache() { }
        public void Dispose() { }
    }
}
