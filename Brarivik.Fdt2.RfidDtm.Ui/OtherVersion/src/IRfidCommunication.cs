/*
 * Declares an internal contract for sending a CommandRequestMessage and awaiting its
 * CommandResponseMessage asynchronously, and for processing a received response asynchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    internal interface IRfidCommunication
    {
        Task<CommandResponseMessage> SendRequestAsync(CommandRequestMessage request, CancellationToken token, bool checkForEmptyResponseBuffer = false);
        /// <summary>
        /// Same exchange without a cancellation token; the buffer-check flag defaults to false in
        /// both overloads.
        /// </summary>
        Task<CommandResponseMessage> SendRequestAsync(CommandRequestMessage request, bool checkForEmptyResponseBuffer = false);
        Task HandlePollingOperationAsync(CommandResponseMessage response);
        Task ParseTagData(CommandResponseMessage response);
    }
}
