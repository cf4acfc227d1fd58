using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.Event
{
    /// <summary>
    /// Specifies whether the application of the online function is ok.
    /// This message is send from the dtm to its host.
    /// </summary>
    [DataContract]
    public sealed class UseOfOnlineFunctionAllowedMessage : DtmEventMessage
    {
        /// <summary>
        /// Flags if the use of the online function is allowed.
        /// If true the user can use the online functions of the dtm, else the user is blocked.
        /// </summary>
        [DataMember]
        public bool IsAllowed { get; private set; }

        /// <summary>
        /// May be null when built with the three-argument constructor.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; private set; }

        [DataMember]
        public bool IsCommunicationAllowed { get; private set; }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="isAllowed">Flags if the use of the online function is allowed.</param>
        public UseOfOnlineFunctionAllowedMessage(bool isAllowed)
        {
            // IsCommunicationAllowed stays false here, and ErrorMessage is empty, not null.
            IsAllowed = isAllowed;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// The argument order differs from the property order: isCommunicationAllowed comes first
        /// and isAllowed second. errorMessage is taken as is, null included.
        /// </summary>
        public UseOfOnlineFunctionAllowedMessage(bool isCommunicationAllowed, bool isAllowed, string errorMessage)
        {
            IsAllowed = isAllowed;
            ErrorMessage = errorMessage;
            IsCommunicationAllowed = isCommunicationAllowed;
        }
    }
}
