using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Http.Dispatcher;
using Brarivik.DeviceService.Base;

namespace RestService.Extensions
{
    public class CustomAssemblyResolver : IAssembliesResolver
    {
        public CustomAssemblyResolver()
        {
            PluginNames = new List<string>() { "Brarivik.Tas.Dhcp.Restservice" };
        }


        public List<string> PluginNames { get; set; }

        /// <summary>
        /// Returns every assembly already loaded in the AppDomain, so controllers are found only in
        /// assemblies loaded before Web API scans for them. The plugin assemblies (DHCP) count only
        /// when DHCP is enabled: the runtime may load them before, whatever the option says.
        /// </summary>
        public ICollection<Assembly> GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => BaseService.IsDhcpEnabled || !PluginNames.Contains(a.GetName().Name)).ToList();
        }
    }
}
