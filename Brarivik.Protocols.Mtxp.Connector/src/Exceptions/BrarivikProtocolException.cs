using Brarivik.Protocols.Mtxp.Connector.Enums;


namespace Brarivik.Protocols.Mtxp.Connector.Exceptions
{
    /// <summary>
    /// Thrown in case of a protocol failure, invalid data or something is wrong with the package.
    /// </summary>
    public class BrarivikProtocolException : BrarivikException
    {
        #region Constructors (2) 


        /// <summary>
        /// BrarivikUnknownCommandException derives from this class, so a catch for this type also
        /// receives unknown-command failures unless handled earlier.
        /// </summary>
        public BrarivikProtocolException(string aMessage)
            : base(aMessage)
        {
        }

        public BrarivikProtocolException(string aMessage,
            MtxpComErrorCodes aErrorCode)
            : base(aMessage, aErrorCode)
        {
        }

        #endregion Constructors 
    }
}
