/*
 * Describes read and write requests for a module's parameters, each carrying a set of parameter
 * paths and a callback that receives the resulting parameter list. Each request gets a fresh Guid,
 * and its text serves as the invoke id. Each path is split once, in its constructor, into channel,
 * group and parameter ids, using one delimiter shared by all requests. Read and write requests
 * look up their paths in a module and collect the results into one indexed dictionary, so Paths
 * must be set before that call.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Core.Native;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Model.DataModel.Extensions;

namespace Brarivik.Fdt2.Ui.PluginContainer.Communication
{
    public abstract class CommunicationRequest
    {
        public string InvokeId { get; set; }
        public Guid Guid { get; set; }
        public ICollection<ParameterRequest> Paths { get; set; }
        public Action<ParameterList> ResponseAction { get; set; }
    }


    public class BaseCommunicationRequest : CommunicationRequest
    {
        public BaseCommunicationRequest()
        {
            // The Guid is set first so that InvokeId is always its string form.
            Guid = Guid.NewGuid();
            InvokeId = Guid.ToString();
        }
    }

    public class ReadRequest : BaseCommunicationRequest
    {
        public IndexedDictionary<IBase_SpecParameter> GetRequestedParameterAsDictionary(CBase_Module module)
        {
            var requestedParameters = new IndexedDictionary<IBase_SpecParameter>();
            // Matches from every path go into one dictionary, in the order of Paths.
            foreach (var p in Paths)
            {
                requestedParameters.AddRange(module.GetParameterByKey(p.Path));
            }
            return requestedParameters;
        }
    }

    public class WriteRequest : BaseCommunicationRequest
    {
        public IndexedDictionary<IBase_SpecParameter> GetRequestedParameterAsDictionary(CBase_Module module)
        {
            var requestedParameters = new IndexedDictionary<IBase_SpecParameter>();
            foreach (var p in Paths)
            {
                requestedParameters.AddRange(module.GetParameterByKey(p.Path));
            }
            return requestedParameters;
        }
    }

    public class ParameterRequest
    {
        /// <summary>
        /// This is static, so a change affects every request parsed afterwards; the space default
        /// acts as "unset" and becomes ';' on first use, so a space can never be the delimiter.
        /// </summary>
        public static char Delimiter { get; set; } = ' ';

        public string ParameterId { get; }
        public string GroupId { get; }
        public string ChannelId { get; }

        public string Path { get; }

        public ParameterRequest(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("Parameter path is not defined!");
            }
            Path = path;

            if (Delimiter == ' ')
            {
                Delimiter = ';';
            }
            var splittedPath = Path.Split(Delimiter);

            // At most three elements are allowed; fewer are valid, and a missing element leaves
            // its id null, e.g. "ch1;grpA;p7" sets channel ch1, group grpA, parameter p7, while
            // "ch1" sets only ChannelId.
            if (splittedPath.Length > 3)
            {
                throw new ParameterRequestArgumentException("Request contains too many elements in the current request path!",
                    path);
            }

            if (splittedPath.TryGetValue(2, out string value))
            {
                ParameterId = value;
            }

            if (splittedPath.TryGetValue(1, out value))
            {
                GroupId = value;
            }

            if (splittedPath.TryGetValue(0, out value))
            {
                ChannelId = value;
            }
        }
    }

    public class WriteParameterRequest : ParameterRequest
    {
        public WriteParameterRequest(string path, string value) : base(path)
        {
            // Writes need all three elements: "ch1;grpA" or "ch1;grpA;" throws here.
            if (string.IsNullOrEmpty(ParameterId))
            {
                throw new ParameterRequestArgumentException("Write request should contain ParameterId in request path!", path);
            }
            CommunicationValue = value;
        }

        public string CommunicationValue { get; }
    }

    public class ParameterRequestArgumentException : ArgumentException
    {
        public ParameterRequestArgumentException(string message, string paramName) : base(message, paramName)
        {
        }
    }
}
