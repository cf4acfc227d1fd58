/*
 * Connects over Ethernet by handing GenericMtxpConnector an adapter for the given address and
 * port, with 58554 as the default port.
 */
using Brarivik.Protocols.Mtxp.Connector.Adapter;

namespace Brarivik.Protocols.Mtxp.Connector
{
    public class EthernetMtxpConnector : GenericMtxpConnector<ComAdapterEthernet>
    {
        public EthernetMtxpConnector(string address, int port = 58554) : base(new ComAdapterEthernet(address, port))
        {
        }
    }
}
