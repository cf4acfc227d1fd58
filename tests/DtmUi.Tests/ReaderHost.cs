using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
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
    /// Does the DTM's part for the RFID test screen: each CommandRequestMessage goes to the reader
    /// stand-ins and comes back as CommandResponseMessage. Tag commands go to the tag reader; all
    /// others are framed as DeBus command frames (059 converter) for the DeBus reader stand-in, whose
    /// answer frames are decoded the same way.
    /// </summary>
    internal sealed class ReaderHost : IDtmUiMessaging
    {
        public readonly DeBusReader.Reader Reader = new DeBusReader.Reader();
        public readonly UhfTagReader.TagReader TagReader = new UhfTagReader.TagReader();
        public readonly List<CommandRequestMessage> Requests = new List<CommandRequestMessage>();
        /// <summary>Commands the device refuses (answers with device error 0x20 instead of handling them).</summary>
        public readonly HashSet<int> Refused = new HashSet<int>();

        private readonly ConcurrentQueue<DeBusMessage> _received = new ConcurrentQueue<DeBusMessage>();
        private readonly DeBusMessageConverter _converter;

        public ReaderHost()
        {
            _converter = new DeBusMessageConverter(_received, new List<DeBusMessage>());
        }

        private CommandResponseMessage Transact(CommandRequestMessage request)
        {
            lock (Requests)
            {
                Requests.Add(request);
                if (Refused.Contains(request.CommandNumber))
                    return new CommandResponseMessage(request.CommandNumber, new byte[0], 0x20, 1, 0, string.Empty, Reader.Address);
                if (TagReader.Handles(request.CommandNumber))
                {
                    var answer = TagReader.Answer((byte)request.CommandNumber, request.Buffer);
                    return new CommandResponseMessage(answer.Item1, answer.Item3, answer.Item2, 1, 0, string.Empty, 1);
                }
                var frame = _converter.EncodeCommandFrame(new DeBusMessage { Destination = Reader.Address, Source = 1, Command = (byte)request.CommandNumber, Data = request.Buffer });
                foreach (var raw in Reader.Receive(frame))
                    _converter.ReceiveRawData(raw);
                if (!_received.TryDequeue(out DeBusMessage reply))
                    return new CommandResponseMessage(0xFF, new byte[0], 0, 0, 1000, "timeout", 1);
                return new CommandResponseMessage(reply.Command, reply.Data ?? new byte[0], reply.Error, 1, 0, string.Empty, reply.Source);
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
