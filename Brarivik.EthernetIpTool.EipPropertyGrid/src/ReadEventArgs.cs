/*
 * Carries the IP addresses and parameter list for a read, passed with an event; the constructor
 * stores references to both lists as given.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Brarivik.Protocols.EthernetIp;

namespace Brarivik.EthernetIpTool.EipPropertyGrid
{
    public class ReadEventArgs : EventArgs
    {
        public List<IPAddress> IpAddresses { get; set; }

        public List<EipParameter> ParameterValues { get; set; }

        public ReadEventArgs(List<IPAddress> ipAddresses, List<EipParameter> parameterValues)
        {
            IpAddresses = ipAddresses;
            ParameterValues = parameterValues;
        }
    }
}
