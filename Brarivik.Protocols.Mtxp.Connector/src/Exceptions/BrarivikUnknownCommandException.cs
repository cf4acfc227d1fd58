using Brarivik.Protocols.Mtxp.Connector.Enums;


namespace Brarivik.Protocols.Mtxp.Connector.Exceptions
{
    /// <summary>
    /// Thrown when a unknown Brarivik command was issued.
    /// </summary>
    public class BrarivikUnknownCommandException : BrarivikProtocolException
    {
        #region Constructors (2) 

        /// <summary>
        /// Catch clauses for this type must come before those for BrarivikProtocolException or
        /// BrarivikException, or C# rejects them as unreachable.
        /// </summary>
        public BrarivikUnknownCommandException(string aMessage)
            : base(aMessage)
        {
        }

        public BrarivikUnknownCommandException(string aMessage,
            MtxpComErrorCodes aErrorCode)
            : base(aMessage, aErrorCode)
        {
        }

        #endregion Constructors 
    }
}
