/*
 * Adds child channels to a device model: InitializeChannels builds the child communication, the
 * sub-topology, the scanning object and the channel that combines them, then creates the channels.
 * The channel layout is a ChannelsConfiguration stored as persistent data under the key
 * "ChannelsConfiguration". It is built fresh for a new dataset, loaded for an existing one, and
 * patched with renamed child nodes for a modified one. When the sub-topology reports a change, the
 * controller's child flag is updated, and a reconfiguration writes the current layout back under
 * the same key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Network;
using Fdt.Frame;
using log4net;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    /// <summary>
    /// Base for device models that own channels; subclasses supply the child communication, the
    /// child scanning and child address assignment.
    /// </summary>
    public abstract class DeviceModelWithChannels : DeviceModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceModelWithChannels));

        /// <summary>
        /// Created in InitializeChannels and left null when InitialChannelCount is zero or less,
        /// like the other child fields below.
        /// </summary>
        private ChildSubTopology _childSubTopology;
        private ChildCommunicationChannel _childCommunicationChannel;
        /// <summary>
        /// Channel count and per-channel topology, loaded from and saved to persistent data under
        /// "ChannelsConfiguration".
        /// </summary>
        private ChannelsConfiguration _channelsConfiguration;
        /// <summary>
        /// Copied into the sub-topology when it is built in InitializeChannels, so setting this
        /// afterwards does not reach existing channels; the same holds for the increment, name and
        /// bus category.
        /// </summary>
        public int ChannelStartNumber { get; set; }

        public int ChannelNumberIncrement { get; set; } = 1;

        /// <summary>
        /// Gates channel setup: a value of zero or less makes InitializeChannels return before
        /// creating anything.
        /// </summary>
        public int InitialChannelCount { get; protected set; }

        public int InitialChannelOffset { get; protected set; } = 1;

        public int InitialChannelStart { get; protected set; }

        protected string ChannelName { get; set; }

        protected IChildScanning _childScanning;

        protected ChildCommunication _childCommunication;


        /// <summary>
        /// Counts the entries of whichever channel FirstOrDefault yields from the stored channel
        /// topology, not the children of all channels.
        /// </summary>
        protected int CountOfChildren
        {
            get { return _channelsConfiguration.ChannelTopology.FirstOrDefault().Value.Count; }
        }

        public BusCategory SupportedBusCategory { get; set; }

        public IEnumerable<BusCategory> RequiredBusCategories { get; set; }

        public override IOnlineOperation OnlineOperations
        {
            get { return null; }
        }

        public sealed override ChildCommunicationChannel ChildCommunicationChannel => _childCommunicationChannel;

        /// <summary>
        /// Must assign _childScanning; InitializeChannels calls it before passing that field to the
        /// ChildCommunicationChannel constructor.
        /// </summary>
        protected abstract void NewChildScanning();

        public abstract AddressInfo SetChildrenAddresses(string channelId, FdtList<DeviceAddressInfo> addressList, SetDeviceAddressMethod setAddressMode);

        protected override void OnInitialize(DatasetState datasetState, FdtList<ChangedTopologyNodes> newChildTopology)
        {
            InitializeChannels(datasetState, newChildTopology);
        }

        protected override DtmResponseMessage ProcessUiMessage(
            DtmRequestMessage requestMessage,
            ProgressCallback<FdtList<DtmResponseMessage>> progressCallback,
            DtmOperationContext asyncOperationContext,
            DtmOperationCancellationToken cancellationToken)
        {
            return base.ProcessUiMessage(requestMessage, progressCallback, asyncOperationContext, cancellationToken);
        }

        public void AbortChildConnections()
        {
            _childCommunication.AbortConnections();
        }

        public ChildSubTopology ChildSubTopology => _childSubTopology;

        /// <summary>
        /// The order matters: the child communication and the scanning object must exist before the
        /// ChildCommunicationChannel is built from them, and the sub-topology receives
        /// OnTopologyChanged as its callback so that later changes update the controller and the
        /// saved layout.
        /// </summary>
        protected void InitializeChannels(DatasetState datasetState, FdtList<ChangedTopologyNodes> newChildTopology)
        {
            if (InitialChannelCount <= 0)
            {
                return;
            }

            _childCommunication = CreateChildCommunication();

            _childSubTopology = new ChildSubTopology(DtmComponent, this)
            {
                TopologyChanged = OnTopologyChanged,
                ChannelName = ChannelName,
                ChannelStartNumber = ChannelStartNumber,
                ChannelNumberIncrement = ChannelNumberIncrement,
                SupportedBuscategory = SupportedBusCategory
            };

            NewChildScanning();

            _childCommunicationChannel = new ChildCommunicationChannel(_childCommunication, _childSubTopology, _childScanning);

            switch (datasetState)
            {
                case DatasetState.Created:
                    // A new dataset has nothing stored, so the configuration starts from
                    // InitialChannelCount and the channels are created with true and no topology.
                    _channelsConfiguration = new ChannelsConfiguration { NumberOfChannels = InitialChannelCount };
                    _childSubTopology.CreateChannels(InitialChannelCount, true, null);
                    break;
                case DatasetState.Initialized:
                    // An existing dataset rebuilds its channels from the stored count and topology
                    // instead of from InitialChannelCount.
                    _channelsConfiguration = (ChannelsConfiguration)LoadPersistentData("ChannelsConfiguration", typeof(ChannelsConfiguration));
                    _childSubTopology.CreateChannels(_channelsConfiguration.NumberOfChannels, false, _channelsConfiguration.ChannelTopology);
                    break;
                case DatasetState.Modified:

                    _channelsConfiguration = (ChannelsConfiguration)LoadPersistentData("ChannelsConfiguration", typeof(ChannelsConfiguration));

                    // For each changed node, the old node's system tag is replaced by the new
                    // node's tag in the list of the channel the old node belonged to. The patched
                    // layout is only used to create the channels here and is persisted later, by
                    // SaveChannelsConfiguration. The cast requires the argument to be a
                    // List<ChangedTopologyNodes>.
                    foreach (var topologyNodes in (List<ChangedTopologyNodes>)newChildTopology)
                    {
                        var mapping = _channelsConfiguration.ChannelTopology[topologyNodes.OldTopologyNode.ParentInfo.ChannelId];
                        mapping.Remove(topologyNodes.OldTopologyNode.DtmSystemTag);
                        mapping.Add(topologyNodes.NewTopologyNode.DtmSystemTag);
                    }

                    _childSubTopology.CreateChannels(_channelsConfiguration.NumberOfChannels, false, _channelsConfiguration.ChannelTopology);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(datasetState));
            }
        }

        /// <summary>
        /// Throws InvalidCastException if the controller is not a
        /// CommunicationControllerWithChannels.
        /// </summary>
        private CommunicationControllerWithChannels CommunicationControllerInternal => (CommunicationControllerWithChannels)CommunicationController;

        protected abstract ChildCommunication CreateChildCommunication();

        /// <summary>
        /// Called by the sub-topology on each change. The child flag is always updated, but the
        /// layout is saved only when the change reconfigures channels.
        /// </summary>
        private void OnTopologyChanged(bool hasChildren, bool reconfigureChannels)
        {
            CommunicationControllerInternal.HasChilds = hasChildren;
            if (reconfigureChannels)
            {
                SaveChannelsConfiguration();
            }
        }

        private void SaveChannelsConfiguration()
        {
            // The channel count is taken from the topology's entry count, so the stored count and
            // the stored topology stay consistent for the next load in InitializeChannels.
            _channelsConfiguration.ChannelTopology = _childSubTopology.GetChannelTopology();
            _channelsConfiguration.NumberOfChannels = _channelsConfiguration.ChannelTopology.Count;
            SavePersistentData("ChannelsConfiguration", _channelsConfiguration);
        }
    }
}
