using System;
using Brarivik.Protocols.Mtxp.Connector.Enums;

namespace Brarivik.Protocols.Mtxp.Connector.Exceptions
{
    public class BrarivikException : Exception
    {
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public MtxpComErrorCodes ErrorCode { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="BrarivikException"/> class.
        /// </summary>
        /// <param name="aMessage">A message.</param>
        public BrarivikException(string aMessage) : base(aMessage)
        {
            // Every instance starts with defaultErrorCode, so ErrorCode is set even when no code
            // is given.
            ErrorCode = MtxpComErrorCodes.defaultErrorCode;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BrarivikException"/> class.
        /// </summary>
        /// <param name="aMessage">A message.</param>
        /// <param name="aErrorCode">A error code.</param>
        public BrarivikException(string aMessage, MtxpComErrorCodes aErrorCode) : this(aMessage)
        {
            // Runs after this(aMessage), so the given code replaces the default.
            ErrorCode = aErrorCode;
        }
    }
}
