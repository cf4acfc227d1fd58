using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using log4net;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    /// <summary>
    /// The RFID test screen's way to the reader: requests go as CommandRequestMessage through the
    /// UI messaging of the DTM, which answers with a CommandResponseMessage. Tag frames of poll and
    /// read answers (DeBus standard frame format) update the tag list; view updates go through the
    /// dispatch action (the UI thread of the screen).
    /// </summary>
    internal class RfidCommunication : IRfidCommunication
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RfidCommunication));

        /// <summary>Block count, tag type and start block of a poll (command 0x83 without EPC).</summary>
        private static readonly byte[] PollRequest = { 0x00, 0x10, 0x00 };

        private readonly IDtmUiMessaging _messaging;
        private readonly IFeatureRfidTagActions _tagActions;
        private readonly Action<Action> _dispatch;

        public RfidCommunication(IDtmUiMessaging messaging, IFeatureRfidTagActions tagActions, Action<Action> dispatch)
        {
            _messaging = messaging ?? throw new ArgumentNullException(nameof(messaging));
            _tagActions = tagActions ?? throw new ArgumentNullException(nameof(tagActions));
            _dispatch = dispatch ?? (a => a());
        }

        public Task<CommandResponseMessage> SendRequestAsync(CommandRequestMessage request, bool checkForEmptyResponseBuffer = false)
        {
            return SendRequestAsync(request, CancellationToken.None, checkForEmptyResponseBuffer);
        }

        /// <summary>
        /// Sends a request and returns the DTM's answer; null when there is none, when it is no
        /// command response, when it reports a communication error or (if asked) has no data.
        /// </summary>
        public async Task<CommandResponseMessage> SendRequestAsync(CommandRequestMessage request, CancellationToken token, bool checkForEmptyResponseBuffer = false)
        {
            var completion = new TaskCompletionSource<FdtList<DtmResponseMessage>>();
            using (token.Register(() => completion.TrySetCanceled()))
            {
                _messaging.BeginSendMessages(new FdtList<DtmRequestMessage> { request }, null, handle =>
                {
                    try
                    {
                        completion.TrySetResult(_messaging.EndSendMessages(handle));
                    }
                    catch (Exception ex)
                    {
                        completion.TrySetException(ex);
                    }
                }, null);

                FdtList<DtmResponseMessage> responses;
                try
                {
                    responses = await completion.Task.ConfigureAwait(false);
                }
                catch (Exception ex) when (!(ex is OperationCanceledException))
                {
                    log.Error($"Request {request.CommandNumber} failed!", ex);
                    return null;
                }

                var response = responses?.OfType<CommandResponseMessage>().FirstOrDefault();
                if (response == null || response.CommErrorNumber != 0)
                {
                    log.Warn($"No answer to request {request.CommandNumber} ({response?.CommErrorDesc})");
                    return null;
                }
                if (checkForEmptyResponseBuffer && (response.Buffer == null || response.Buffer.Length == 0))
                {
                    return null;
                }
                return response;
            }
        }

        /// <summary>Polls the tags in the field once (command 0x83 without EPC); the answer fills the tag list.</summary>
        public async Task<bool> PollTagsAsync()
        {
            var response = await SendRequestAsync(new CommandRequestMessage((int)Command.ReadTag, PollRequest)).ConfigureAwait(false);
            if (response == null)
                return false;
            await HandlePollingOperationAsync(response).ConfigureAwait(false);
            return true;
        }

        /// <summary>A poll answer: the tag of its frame is added to the tag list (or updated there).</summary>
        public Task HandlePollingOperationAsync(CommandResponseMessage response)
        {
            var frame = new DeBusFrameFormatParser(response.Buffer ?? new byte[0]);
            if (!frame.ParsingSuccessful || frame.SerialNumber.Length == 0)
            {
                return Task.CompletedTask;
            }

            var tag = new RfidTag
            {
                EPC = frame.SerialNumber,
                AntennaNo = frame.AntennaNo,
                TagType = frame.TagTypeSnr,
                RSSI = frame.ContainsRssi ? frame.RssiConverted.ToString(System.Globalization.CultureInfo.InvariantCulture) : string.Empty,
                TransponderSlot = frame.ContainsSlotNumber ? frame.SlotConverted : 0,
                Phase = frame.ContainsPhase ? frame.PhaseConverted : 0
            };
            _dispatch(() => _tagActions.AddOrUpdateRfidTag(tag));
            return Task.CompletedTask;
        }

        /// <summary>A read answer with tag data (TID): maker and model of the tag are looked up.</summary>
        public Task ParseTagData(CommandResponseMessage response)
        {
            var frame = new DeBusFrameFormatParser(response.Buffer ?? new byte[0]);
            if (frame.ParsingSuccessful && frame.SerialNumber.Length > 0)
            {
                var tid = frame.Data.ToArray();
                _dispatch(() => _tagActions.SetRfidTagTid(frame.SerialNumber, tid));
            }
            return Task.CompletedTask;
        }
    }
}
