/*
 * Defines the connector's exception hierarchy. A base exception carries an MTXP error code, and
 * three subclasses only forward their constructors. Callers can therefore catch network faults and
 * protocol faults separately. A catch of the protocol type also receives unknown-command
 * exceptions.
 */
using Brarivik.Protocols.Mtxp.Connector.Enums;
using System;

using JetBrains.Annotations;

namespace Brarivik.Protocols.Mtxp.Connector.Exceptions
{
    [Serializable]
    [PublicAPI]
    public class BrarivikException : Exception
    {
        public MtxpComErrorCodes ErrorCode { get; set; }

        /// <summary>
        /// Without an explicit code, ErrorCode falls back to defaultErrorCode; the two-argument
        /// constructor runs this one first and then overwrites the code.
        /// </summary>
        public BrarivikException([NotNull] string aMessage) : base(aMessage)
        {
            ErrorCode = MtxpComErrorCodes.defaultErrorCode;
        }

        public BrarivikException([NotNull] string aMessage, MtxpComErrorCodes aErrorCode)
            : this(aMessage)
        {
            ErrorCode = aErrorCode;
        }
    }

    public class BrarivikNetworkException : BrarivikException
    {
        public BrarivikNetworkException([NotNull] string aMessage) : base(aMessage)
        {
        }

        public BrarivikNetworkException([NotNull] string aMessage, MtxpComErrorCodes aErrorCode) : base(aMessage, aErrorCode)
        {
        }
    }

    public class BrarivikProtocolException : BrarivikException
    {
        public BrarivikProtocolException([NotNull] string aMessage) : base(aMessage)
        {
        }

        public BrarivikProtocolException([NotNull] string aMessage, MtxpComErrorCodes aErrorCode) : base(aMessage, aErrorCode)
        {
        }
    }

    public class BrarivikUnknownCommandException : BrarivikProtocolException
    {
        public BrarivikUnknownCommandException([NotNull] string aMessage) : base(aMessage)
        {
        }

        public BrarivikUnknownCommandException([NotNull] string aMessage, MtxpComErrorCodes aErrorCode) : base(aMessage, aErrorCode)
        {
        }
    }
}
