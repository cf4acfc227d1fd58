/*
 * Request that carries no fields of its own beyond its DtmRequestMessage base.
 */
using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
    [DataContract]
    public sealed class GoOnlineRequestMessage : DtmRequestMessage
    {
    }
}
