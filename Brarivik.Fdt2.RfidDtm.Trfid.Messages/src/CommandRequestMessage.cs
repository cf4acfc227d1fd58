using System;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.RfidDtm.Trfid.Messages
{
    /// <summary>
    /// This message is sent to the TRFID device.
    /// The body of this message contains everything required to invoke
    /// the command on the remote device.
    /// </summary>
    [DataContract]
    public sealed class CommandRequestMessage : DtmRequestMessage
    {
        /// <summary>
        /// Defines the command number of the TRFID command.
        /// </summary>
        [DataMember]
        public int CommandNumber { get; set; }

        /// <summary>
        /// Contains the buffer of the command request messages.
        /// </summary>
        [DataMember]
        public byte[] Buffer { get; private set; }

        /// <summary>
        /// The source address of the command (for device access)
        /// </summary>
        [DataMember]
        public int SourceAddress { get; private set; }

        /// <summary>
        /// Creates a new instance of this command.
        /// </summary>
        public CommandRequestMessage()
        {
            // Default-value so that no specific application is addressed.
            SourceAddress = -1;

            // Default-value; This value must not be null.
            Buffer = new byte[] { };
        }

        /// <summary>
        /// Initializes the information of this command.
        /// </summary>
        /// <param name="commandNumber">Is the hart command number that should be sent to the remote device.</param>
        public CommandRequestMessage(int commandNumber)
            : this()
        {
            // Chaining to the parameterless constructor first sets SourceAddress to -1 and Buffer
            // to an empty array, so a request built from a command number alone keeps both
            // defaults.
            CommandNumber = commandNumber;
        }

        /// <summary>
        /// Initializes the information of this command.
        /// </summary>
        /// <param name="commandNumber">Is the HART command number that should be sent to the remote device.</param>
        /// <param name="buffer">Contains the request buffer that will be sent to the remote device.</param>
        public CommandRequestMessage(int commandNumber, byte[] buffer)
            : this(commandNumber)
        {
            // Null is rejected because the default constructor promises a non-null Buffer; an
            // empty array is accepted and means a command with no request data. On the throw, no
            // instance is returned.
            Buffer = buffer ?? throw new ArgumentNullException("buffer",
               @"The buffer object must not be null, but it is allowed to be empty itself!");
        }

        /// <summary>
        /// Initializes the information of this command.
        /// </summary>
        /// <param name="commandNumber">Is the hart command number that should be sent to the remote device.</param>
        /// <param name="buffer">Contains the request buffer that will be sent to the remote device.</param>
        /// <param name="sourceAddress">The source address for TRFID access</param>
        public CommandRequestMessage(int commandNumber, byte[] buffer, int sourceAddress)
           : this(commandNumber, buffer)
        {
            // Runs after the chained constructors, so an explicit address replaces the default of
            // -1; passing -1 keeps the request addressed to no specific application.
            SourceAddress = sourceAddress;
        }
    }

}
