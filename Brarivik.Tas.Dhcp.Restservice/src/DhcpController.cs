/*
 * Exposes DHCP operations as POST endpoints under api/dhcp. Each action first calls CheckAccess
 * with the request's session JSON, then runs its work inside DoInAction, which resolves a
 * DhcpService for the current language and forwards request fields to it. Address strings are
 * parsed into IPAddress or PhysicalAddress values inside that delegate, so malformed input throws
 * there. StartServer and AssignIp report true once the service call returns without throwing,
 * while the other actions return the service's own result.
 */
using RestService;
using RestService.Controller;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Web.Http;
using Brarivik.DeviceService.Base.Model;
using Brarivik.Tas.Dhcp.Resource;
using Brarivik.Tas.Dhcp.Service;
using Brarivik.Tas.Dhcp.Service.Model;

namespace Brarivik.Tas.Dhcp.Restservice
{
    public class DhcpController : BaseController  
    {
        /// <summary>
        /// A static constructor runs once, before the first instance or static member of the
        /// controller is used, so language support is set up a single time for all requests.
        /// </summary>
        static DhcpController()
        {
            LanguageSupport.UseLanguageSupport();
        }

        [HttpPost]
        [Route("api/dhcp/StartServer")]
        public bool StartServer([FromBody] SessionIdIpLeaseJson json)
        {
            CheckAccess(json);

            return DoInAction(() =>
            {
                var dhcpService = GetService<DhcpService>(this.CurrentLanguage, "");
                // GetAwaiter().GetResult() blocks until the server start finishes and rethrows any
                // failure unwrapped, so true is returned only after StartServer completes.
                dhcpService.StartServer(this.CurrentLanguage, IPAddress.Parse(json.Ip), json.LeaseTime).GetAwaiter().GetResult();
                return true;
            });
        }

        [HttpPost]
        [Route("api/dhcp/StopServer")]
        public bool StopServer([FromBody] SessionIdJson json)
        {
            CheckAccess(json);

            return DoInAction(() =>
            {
                var dhcpService = GetService<DhcpService>(this.CurrentLanguage, "");
                return dhcpService.StopServer(this.CurrentLanguage);
            });
        }

        [HttpPost]
        [Route("api/dhcp/IsAnotherDhcpServerPresent")]
        public bool IsAnotherDhcpServerPresent([FromBody] SessionIdIpJson json)
        {
            CheckAccess(json);

            return DoInAction(() =>
            {
                var dhcpService = GetService<DhcpService>(this.CurrentLanguage, "");
                // IPAddress.Parse throws FormatException for text that is not a valid address, so
                // the service is not called in that case.
                return dhcpService.IsAnotherDhcpServerPresent(IPAddress.Parse(json.Ip));
            });
        }

        [HttpPost]
        [Route("api/dhcp/FetchDeviceList")]
        public IEnumerable<FetchedDhcpDevice> FetchDeviceList(SessionIdJson json)
        {
            CheckAccess(json);

            return DoInAction(() =>
            {
                var dhcpService = GetService<DhcpService>(this.CurrentLanguage, "");
                return dhcpService.FetchDeviceList(this.CurrentLanguage);
            });
        }

        [HttpPost]
        [Route("api/dhcp/AssignIp")]
        public bool AssignIp(SessionAssignAddressJson json)
        {
            CheckAccess(json);

            var result = DoInAction(() =>
            {
                var dhcpService = GetService<DhcpService>(this.CurrentLanguage, "");
                // All four values are parsed before the service call, so one malformed field stops
                // the assignment before anything reaches the service.
                var macAddress = PhysicalAddress.Parse(json.MacAddress);
                var ipAddress = IPAddress.Parse(json.Ip);
                var subnetMask = IPAddress.Parse(json.SubnetMask);
                var gateway = IPAddress.Parse(json.Gateway);
                dhcpService.AssignIp(this.CurrentLanguage, macAddress, ipAddress, subnetMask, gateway);
                return true;
            });
            return result;
        }
       
        [HttpPost]
        [Route("api/dhcp/GetNetworks")]
        public List<NetworkInterfaceDescription> GetNetworkInterfaceDescriptions(SessionIdJson json)
        {
            CheckAccess(json);

            return DoInAction(() =>
            {
                var dhcpService = GetService<DhcpService>(this.CurrentLanguage, "");
                return dhcpService.GetNetworkInterfaceDescriptions(this.CurrentLanguage);
            });
        }
    }
}
