// Stand-in for an FDT 2 frame application (the host that loads DTMs; not to be had here): loads a DTM through its
// [DtmConfiguration] class, creates DTM instances whose dataset lives in files of a project folder, hangs child DTMs
// on their parent's channel and hands the DTMs the frame services (operations, topology, functions, logging).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;

namespace FdtFrame
{
    /// <summary>A DTM the frame has loaded: its configuration and the class of its device model.</summary>
    public sealed class DtmType
    {
        internal DtmType(IDtmConfiguration configuration, string rootPath, Type deviceModelType)
        {
            Configuration = configuration;
            RootPath = rootPath;
            DeviceModelType = deviceModelType;
        }

        public IDtmConfiguration Configuration { get; }

        public IDtmResources Resources => Configuration as IDtmResources;

        /// <summary>The DTM's installation folder (frame DTM root + the path of its [DtmConfiguration]).</summary>
        public string RootPath { get; }

        public Type DeviceModelType { get; }

        public IList<TypeConfiguration> GetDeviceTypes() => Configuration.GetDeviceTypes(null).ToList();
    }

    /// <summary>The frame: DTM types, the project's DTM instances and their topology.</summary>
    public sealed class Frame : IDisposable
    {
        private readonly List<DtmInstance> _instances = new List<DtmInstance>();

        /// <param name="dtmRoot">Folder the DTMs are installed under (their [DtmConfiguration] paths are relative to it).</param>
        /// <param name="projectPath">Folder the DTM datasets are stored in.</param>
        public Frame(string dtmRoot, string projectPath)
        {
            DtmRoot = dtmRoot;
            ProjectPath = projectPath;
            Directory.CreateDirectory(projectPath);
        }

        public string DtmRoot { get; }

        public string ProjectPath { get; }

        public IReadOnlyList<DtmInstance> Instances => _instances;

        /// <summary>
        /// Loads a DTM through its configuration class: the folder comes from its [DtmConfiguration], the device
        /// model is the concrete IDeviceModel in the DTM's namespace (the configuration's, without ".Configuration")
        /// found in the assemblies beside the configuration's.
        /// </summary>
        public DtmType LoadDtm(Type configurationType)
        {
            var attribute = configurationType.GetCustomAttribute<DtmConfigurationAttribute>();
            if (attribute == null)
            {
                throw new FdtConfigurationErrorException(configurationType + " has no [DtmConfiguration].");
            }

            string rootPath = Path.Combine(DtmRoot, attribute.RelativeInstallationPath.Replace('\\', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar));
            var configuration = (IDtmConfiguration)Activator.CreateInstance(configurationType);
            configuration.Initialize(rootPath, null, new FrameLogger(configuration.GetType().Name));
            return new DtmType(configuration, rootPath, FindDeviceModel(configurationType));
        }

        private static Type FindDeviceModel(Type configurationType)
        {
            string dtmNamespace = configurationType.Namespace;
            if (dtmNamespace.EndsWith(".Configuration", StringComparison.Ordinal))
            {
                dtmNamespace = dtmNamespace.Substring(0, dtmNamespace.Length - ".Configuration".Length);
            }

            string folder = Path.GetDirectoryName(configurationType.Assembly.Location);
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }

                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                var model = types.FirstOrDefault(t => t.Namespace == dtmNamespace && !t.IsAbstract && typeof(IDeviceModel).IsAssignableFrom(t));
                if (model != null)
                {
                    return model;
                }
            }

            throw new FdtConfigurationErrorException("No device model of " + dtmNamespace + " beside " + configurationType.Assembly.Location);
        }

        /// <summary>
        /// Creates an instance of a device type: a new dataset, the device model initialized on it. A child is
        /// offered to its parent's channel first and hung on it after; it then may communicate (on demand).
        /// </summary>
        public DtmInstance CreateInstance(DtmType dtm, TypeConfiguration deviceType, string label, DtmInstance parent = null, string channelId = null)
        {
            var instance = new DtmInstance(this, dtm, deviceType.Identity.Id, Guid.NewGuid(), label, parent, channelId);
            var typeInfo = new Fdt.Dtm.TypeInfo(deviceType.Identity.Id, new[] { (deviceType as DeviceTypeConfiguration)?.BusCategory }.Where(b => b != null));
            if (parent != null)
            {
                var subTopology = parent.Model.ChildCommunicationChannel.SubTopology;
                if (!subTopology.EndValidateAddChild(subTopology.BeginValidateAddChild(channelId, typeInfo, instance.DtmSystemTag, Guid.Empty, null, null)))
                {
                    throw new FdtOperationFailedException($"{parent.Label} does not take {label} on {channelId}.");
                }
            }

            instance.Start(DatasetState.Created);
            _instances.Add(instance);
            if (parent != null)
            {
                var subTopology = parent.Model.ChildCommunicationChannel.SubTopology;
                subTopology.EndChildAdded(subTopology.BeginChildAdded(channelId, typeInfo, instance.DtmSystemTag, Guid.Empty, null, null));
            }

            return instance;
        }

        /// <summary>Releases an instance's device model and loads a new one from the instance's stored dataset.</summary>
        public void Reload(DtmInstance instance)
        {
            instance.Release();
            instance.Start(DatasetState.Initialized);
        }

        /// <summary>Removes a child from its parent's channel and releases it.</summary>
        public void Remove(DtmInstance instance)
        {
            if (instance.Parent != null)
            {
                var subTopology = instance.Parent.Model.ChildCommunicationChannel.SubTopology;
                if (!subTopology.EndValidateRemoveChild(subTopology.BeginValidateRemoveChild(instance.ChannelId, instance.DtmSystemTag, null, null)))
                {
                    throw new FdtOperationFailedException($"{instance.Parent.Label} does not let {instance.Label} go.");
                }

                subTopology.EndChildRemoved(subTopology.BeginChildRemoved(instance.ChannelId, instance.DtmSystemTag, null, null));
            }

            instance.Release();
            _instances.Remove(instance);
        }

        internal DtmInstance Find(Guid dtmSystemTag) => _instances.FirstOrDefault(i => i.DtmSystemTag == dtmSystemTag);

        public void Dispose()
        {
            foreach (var instance in _instances.AsEnumerable().Reverse().ToList())
            {
                instance.Release();
            }

            _instances.Clear();
        }
    }

    /// <summary>The frame's log for one DTM: kept in memory, verbose lines included.</summary>
    public sealed class FrameLogger : IDtmLogger
    {
        private readonly string _source;
        private readonly List<string> _lines = new List<string>();

        public FrameLogger(string source)
        {
            _source = source;
        }

        public IList<string> Lines
        {
            get
            {
                lock (_lines)
                {
                    return _lines.ToList();
                }
            }
        }

        private void Add(string level, string format, object[] args, Exception exception = null)
        {
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            lock (_lines)
            {
                _lines.Add($"{level} {_source}: {text}{(exception == null ? "" : " (" + exception.Message + ")")}");
            }
        }

        public void LogVerbose(object sender, string format, params object[] args) => Add("VERBOSE", format, args);

        public void LogInfo(object sender, string format, params object[] args) => Add("INFO", format, args);

        public void LogError(object sender, string format, params object[] args) => Add("ERROR", format, args);

        public void LogError(object sender, Exception exception, string format, params object[] args) => Add("ERROR", format, args, exception);
    }
}
