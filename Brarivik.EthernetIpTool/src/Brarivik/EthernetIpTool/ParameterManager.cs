/*
 * Keeps parameter values in a list, one entry per combination of IP address, instance and
 * parameter ID. AddOrUpdate and GetValue locate entries with the same three-part match, and IP
 * addresses are compared by value through Equals.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Brarivik.EthernetIpTool
{
    internal class ParameterManager
    {
        private List<Parameter> _parameters = new List<Parameter>();

        internal List<Parameter> Parameters => _parameters;

        internal void Clear()
        {
            // Clear swaps in a new list, so a list obtained earlier from Parameters keeps its old
            // entries.
            _parameters = new List<Parameter>();
        }

        internal void AddOrUpdate(IPAddress ipAddress, byte instance, string parameterId, object value)
        {
            var searchedParameter = _parameters.Find(x => Equals(x.IpAddress, ipAddress) & x.Instance == instance & x.ParameterId == parameterId);
            if (searchedParameter != null)
            {
                searchedParameter.Value = value;
            }
            else
            {
                var newParameter = new Parameter { IpAddress = ipAddress, Instance = instance, ParameterId = parameterId, Value = value };
                _parameters.Add(newParameter);
            }
        }

        internal object GetValue(IPAddress ipAddress, byte instance, string parameterId)
        {
            // A missing entry and an entry whose stored value is null both give null.
            object value = null;

            var parameter = _parameters.Find(x => Equals(x.IpAddress, ipAddress) & x.Instance == instance & x.ParameterId == parameterId);

            if (parameter != null)
            {
                value = parameter.Value;
            }

            return value;
        }

        public override string ToString()
        {
            var parametersText = new StringBuilder();

            foreach (var p in _parameters)
            {
                parametersText.AppendLine(p.ToString());
                // The empty line separates the multi-line text of each parameter.
                parametersText.AppendLine("");
            }

            return parametersText.ToString();
        }
    }
}
