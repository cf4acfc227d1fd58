/*
 * Holds one parameter value, addressed by device IP address, instance and parameter ID, with a
 * multi-line text form for display.
 */
using System.Net;

namespace Brarivik.EthernetIpTool
{
    internal class Parameter
    {
        public IPAddress IpAddress { get; set; }
        public byte Instance { get; set; }
        public string ParameterId { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return "IP address: " + IpAddress + "\r\nInstance = " + Instance +
                "\r\nParameter ID = " + ParameterId + "\r\nvalue = " + Value;
        }
    }
}
