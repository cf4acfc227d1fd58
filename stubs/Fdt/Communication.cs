// Stand-in for the FDT 2 framework (namespace Fdt.Communication, not served): the messages of a communication channel.
using System;
using System.Runtime.Serialization;

namespace Fdt.Communication
{
    /// <summary>Base of the channel messages that belong to one connection.</summary>
    [DataContract]
    public abstract class CommunicationMessage : FdtDatatype
    {
        [DataMember]
        public Guid CommunicationReference { get; set; }
    }

    [DataContract]
    public abstract class ConnectRequest : FdtDatatype
    {
        public abstract Guid ProtocolId { get; }

        [DataMember]
        public Guid DtmSystemTag { get; set; }
    }

    [DataContract]
    public abstract class ConnectResponse : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class DisconnectRequest : CommunicationMessage
    {
        [DataMember]
        public bool AbortPendingTransactions { get; set; }
    }

    [DataContract]
    public abstract class DisconnectResponse : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class TransactionRequest : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class TransactionResponse : CommunicationMessage
    {
        /// <summary>Set when the transaction failed; null on success.</summary>
        [DataMember]
        public CommunicationError ErrorInformation { get; set; }

        [DataMember]
        public string Id { get; set; }
    }

    /// <summary>The FDT 1.2.1 communication error kinds.</summary>
    public enum CommunicationErrors
    {
        UnknownError,
        InvalidFrameReceived,
        NoResponse,
        Timeout,
        Aborted,
        ConnectionError
    }

    /// <summary>Why a transaction failed.</summary>
    [DataContract]
    public class CommunicationError : FdtDatatype
    {
        public CommunicationError()
        {
        }

        public CommunicationError(CommunicationErrors error, string dtmSystemGuiLabel)
        {
            Error = error;
            DtmSystemGuiLabel = dtmSystemGuiLabel;
        }

        [DataMember]
        public CommunicationErrors Error { get; set; }

        [DataMember]
        public string ErrorCode { get; set; }

        [DataMember]
        public string ErrorDescriptor { get; set; }

        [DataMember]
        public string DtmSystemGuiLabel { get; set; }
    }

    /// <summary>Asks a channel to look for the devices on its bus.</summary>
    [DataContract]
    public class ScanRequest : FdtDatatype
    {
        [DataMember]
        public Guid ProtocolId { get; set; }
    }

    [DataContract]
    public abstract class SubscribeRequest : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class SubscribeResponse : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class UnsubscribeRequest : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class UnsubscribeResponse : CommunicationMessage
    {
    }

    /// <summary>One aborted operation: what and why.</summary>
    [DataContract]
    public class AbortDetails : FdtDatatype
    {
        public AbortDetails()
        {
        }

        public AbortDetails(string message, string dtmSystemGuiLabel = null)
        {
            Message = message;
            DtmSystemGuiLabel = dtmSystemGuiLabel;
        }

        [DataMember]
        public string DtmSystemGuiLabel { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    [DataContract]
    public abstract class AbortMessage : CommunicationMessage
    {
        [DataMember]
        public FdtList<AbortDetails> Details { get; set; }
    }

    /// <summary>Callback a channel calls when it aborts a connection.</summary>
    public delegate void AbortCallback(AbortMessage abortMessage);
}
