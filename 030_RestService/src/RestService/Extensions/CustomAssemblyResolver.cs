using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Http.Dispatcher;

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
        /// assemblies loaded before Web API scans for them.
        /// </summary>
        public ICollection<Assembly> GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().ToList();
        }
    }
}
