using System.IO.Ports;
using Brarivik.Protocols.Mtxp.Connector.Adapter;

namespace Brarivik.Protocols.Mtxp.Connector
{
    /// <summary>
    /// Serial transport with 8 data bits, no parity and one stop bit by default. The baud rate has
    /// no default and must always be given.
    /// </summary>
    public class SerialMtxpConnector : GenericMtxpConnector<ComAdapterSerial>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SerialMtxpConnector"/> class.
        /// </summary>
        /// <param name="aComPort">A com port.</param>
        /// <param name="aBaudRate">The preferred baud rate. normal usage should be 19200</param>
        /// <param name="aParity">The parity.</param>
        /// <param name="aDataBits">The data bits.</param>
        /// <param name="aStopBits">The stop bits.</param>
        public SerialMtxpConnector(string aComPort, int aBaudRate, Parity aParity = Parity.None, int aDataBits = 8, StopBits aStopBits = StopBits.One)
           : base(new ComAdapterSerial(aComPort, aBaudRate, aParity, aDataBits, aStopBits))
        {
        }
    }
}
