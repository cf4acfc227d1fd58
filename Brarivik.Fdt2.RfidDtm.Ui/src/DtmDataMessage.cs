using System;
using System.Threading.Tasks;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    /// <summary>A request for the DTM, sent on its own and answered with its response messages.</summary>
    internal class DtmDataMessage
    {
        public DtmDataMessage(DtmRequestMessage request)
        {
            Request = request ?? throw new ArgumentNullException(nameof(request));
        }

        public DtmRequestMessage Request { get; }
    }

    internal static class FdtListExtensions
    {
        extension<T>(FdtList<T> list)
        {
            /// <summary>Number of items of the list.</summary>
            public int NumItems => list.Count;
        }
    }

    internal static class DtmUiMessagingExtensions
    {
        /// <summary>
        /// Sends a data message to the DTM and waits for its responses; throws TimeoutException when
        /// no answer arrives within the timeout (ms).
        /// </summary>
        public static async Task<FdtList<DtmResponseMessage>> SendDataMessageSync(this IDtmUiMessaging messaging, DtmDataMessage message, int timeout)
        {
            var completion = new TaskCompletionSource<FdtList<DtmResponseMessage>>();
            messaging.BeginSendMessages(new FdtList<DtmRequestMessage> { message.Request }, null, handle =>
            {
                try
                {
                    completion.TrySetResult(messaging.EndSendMessages(handle));
                }
                catch (Exception ex)
                {
                    completion.TrySetException(ex);
                }
            }, null);
            if (await Task.WhenAny(completion.Task, Task.Delay(timeout)).ConfigureAwait(false) != completion.Task)
                throw new TimeoutException($"No answer from the DTM within {timeout} ms!");
            return await completion.Task.ConfigureAwait(false);
        }
    }
}
