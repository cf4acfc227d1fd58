using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
    /// <summary>
    /// Connect request message, which will be send from host to the Dtm to proceed with the connection of online functionallity
    /// </summary>
    [DataContract]
    public sealed class ConnectRequestMessage : DtmRequestMessage
    {
        /// <summary>
        /// Connect request to the dtm to proceed with the connection of online functionallity
        /// </summary>
        public ConnectRequestMessage() : base()
        {
        }
    }
}
