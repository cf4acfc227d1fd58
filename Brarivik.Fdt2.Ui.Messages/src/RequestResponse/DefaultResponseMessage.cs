using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
    /// <summary>
    /// Default response massage from the dtm to its host
    /// </summary>
    [DataContract]
    public sealed class DefaultResponseMessage : DtmResponseMessage
    {
    }
}
