/*
 * Response that reports a single boolean outcome in Result.
 */
using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
    [DataContract]
    public sealed class GoOnlineResponseMessage : DtmResponseMessage
    {
        /// <summary>
        /// A public field rather than a property; [DataMember] still serializes it.
        /// </summary>
        [DataMember]
        public bool Result;

        public GoOnlineResponseMessage(bool result)
        {
            Result = result;
        }
    }
}
