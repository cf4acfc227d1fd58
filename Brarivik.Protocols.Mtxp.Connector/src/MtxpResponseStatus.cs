namespace Brarivik.Protocols.Mtxp.Connector
{
    public enum MtxpResponseStatus
    {
        Success,
        Failure,
        /// <summary>
        /// Callers test for Error where the extensions return Failure; both name the same state.
        /// </summary>
        Error = Failure
    }

    /// <summary>
    /// Protocols reported active by <see cref="MtxpConnectorGomExtension.GetActiveProtocols"/>.
    /// </summary>
    public enum FieldBusProtocol
    {
        EthernetIp,
        ModbusTcp,
        Profinet,
        Webserver
    }
}
