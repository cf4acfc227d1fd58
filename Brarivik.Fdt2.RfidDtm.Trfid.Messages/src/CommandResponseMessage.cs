using System.Runtime.Serialization;
using Fdt.Dtm;


namespace Brarivik.Fdt2.RfidDtm.Trfid.Messages
{
    /// <summary>
    /// Reply to a command request. Communication errors (CommErrorNumber, CommErrorDesc) are kept
    /// apart from the device response error (ErrorNumber), and SourceAddress lets the reply be
    /// matched to the requesting address.
    /// </summary>
    [DataContract]
    public sealed class CommandResponseMessage : DtmResponseMessage
    {

        /// <summary>
        /// The communication-error number of this command response message.
        /// This error number is set during command invocation.
        /// </summary>
        [DataMember]
        public int CommErrorNumber { get; private set; }

        /// <summary>
        /// The communication-error description of this command response message.
        /// This error number is set during command invocation.
        /// </summary>
        [DataMember]
        public string CommErrorDesc { get; private set; }

        /// <summary>
        /// Contains the error number of the HART response.
        /// </summary>
        [DataMember]
        public int ErrorNumber { get; private set; }

        /// <summary>
        /// Defines the command number of the Response.
        /// </summary>
        [DataMember]
        public int CommandNumber { get; private set; }

        /// <summary>
        /// Contains the response buffer of the command.
        /// </summary>
        [DataMember]
        public byte[] Buffer { get; private set; }

        /// <summary>
        /// Defines the number of generated messages during command execution.
        /// </summary>
        [DataMember]
        public int NumberOfMessages { get; private set; }

        /// <summary>
        /// The source address of the command (for device access)
        /// </summary>
        [DataMember]
        public int SourceAddress { get; private set; }

        /// <summary>
        /// Creates a new instance of this response message.
        /// This constructor should not be used directly, but is available
        /// for serialization purposes.
        /// </summary>
        public CommandResponseMessage()
            : base()
        {
            // Empty comm error, but not null.
            CommErrorDesc = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of this response message.
        /// </summary>
        /// <param name="givenCommandNumber">Specifies the HART command number.</param>
        /// <param name="givenBuffer">Contains the response buffer of the request.</param>
        /// <param name="givenErrorNumber">Specifies the error number of the response</param>
        /// <param name="givenNumberOfMessages">Specifies the number of generated messages</param>
        /// <param name="givenCommErrorNumber">Specifies the communication error number.</param>
        /// <param name="givenCommErrorDesc">Specifies the communication error description.</param>
        /// <param name="givenSourceAddress">The source address of the command (for device access)</param>
        public CommandResponseMessage(int givenCommandNumber, byte[] givenBuffer, int givenErrorNumber, int givenNumberOfMessages,
                                      int givenCommErrorNumber, string givenCommErrorDesc, int givenSourceAddress)
            : this()
        {
            // The chained default constructor has already set CommErrorDesc to an empty string,
            // but every field is overwritten here with the given values as they are.
            CommandNumber = givenCommandNumber;
            ErrorNumber = givenErrorNumber;
            // Unlike the request message, a null buffer is not rejected here, so readers of Buffer
            // must allow for null.
            Buffer = givenBuffer;
            NumberOfMessages = givenNumberOfMessages;
            CommErrorNumber = givenCommErrorNumber;
            // A null description replaces the empty-string default, so CommErrorDesc can be null
            // after this constructor.
            CommErrorDesc = givenCommErrorDesc;
            SourceAddress = givenSourceAddress;
        }
    }
}
