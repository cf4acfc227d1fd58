using Brarivik.Protocols.Mtxp.Connector.Enums;


namespace Brarivik.Protocols.Mtxp.Connector.Exceptions
{
    /// <summary>
    /// Refers to TCP or Brarivik communication problems.
    /// </summary>
    public class BrarivikNetworkException : BrarivikException
    {
        #region Constructors (2) 

        /// <summary>
        /// Sibling of BrarivikProtocolException, so a catch for one never receives the other; catch
        /// BrarivikException to handle both.
        /// </summary>
        public BrarivikNetworkException(string aMessage)
            : base(aMessage)
        {
        }

        public BrarivikNetworkException(string aMessage,
            MtxpComErrorCodes aErrorCode)
            : base(aMessage, aErrorCode)
        {
        }

        #endregion Constructors 
    }
}
