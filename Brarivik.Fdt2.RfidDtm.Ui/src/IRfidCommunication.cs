/*
 * Asynchronous contract for sending a command request message and awaiting its response message,
 * plus handlers that take a received response for polling and tag-data processing.
 */
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    internal interface IRfidCommunication
    {
        #region Public Methods

        Task<CommandResponseMessage> SendRequestAsync(CommandRequestMessage request, CancellationToken token, bool checkForEmptyResponseBuffer = false);

        /// <summary>
        /// Same request overload, but without a cancellation token.
        /// </summary>
        Task<CommandResponseMessage> SendRequestAsync(CommandRequestMessage request, bool checkForEmptyResponseBuffer = false);

        Task HandlePollingOperationAsync(CommandResponseMessage response);

        Task ParseTagData(CommandResponseMessage response);

        #endregion
    }
}
