/*
 * Tracks which child DTMs sit on which communication channel of a parent DTM, and answers the
 * asynchronous validate-then-commit calls for adding, removing and repositioning children and for
 * setting their addresses. CreateChannels must run first: it builds ChannelConfigurations and the
 * map from channel id to child system tags that the other methods look up by channel id. One lock
 * object guards that map and the running child count. Each Begin method wraps its work in a
 * DtmOperation started on the DTM component's operation runner, and the matching End method casts
 * the IAsyncResult back to read its result or wait for it. Committed changes call TopologyChanged
 * with whether any child remains, then raise ChildAdded or ChildRemoved.
 */
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Model.DataModel;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    /// <summary>
    /// Carries the system tag of the child that was added or removed; SetChildrenAddresses raises
    /// ChildrenChanged with the tag left unset.
    /// </summary>
    public class ChildChangedEventArgs : EventArgs
    {
        public Guid DtmSystemTag { get; set; }
    }

    public sealed class ChildSubTopology : IChildSubTopology
    {
        /// <summary>
        /// Limits the constructor applies; the public setters can change them afterwards.
        /// </summary>
        const int DefaultMaxChildDtms = 2;
        const int DefaultMaxChildDtmsPerChannel = 2;

        private static readonly ILog log = LogManager.GetLogger(typeof(ChildSubTopology));

        private readonly IDtmComponent _dtmComponent;
        /// <summary>
        /// Channel id to the set of child system tags on that channel; CreateChannels replaces the
        /// whole dictionary rather than editing it.
        /// </summary>
        private Dictionary<string, HashSet<Guid>> _channelChildDtms;
        /// <summary>
        /// Kept alongside the sets so the limit checks need not sum them; CreateChannels recounts
        /// it, and ChildAdded and ChildRemoved adjust it by one.
        /// </summary>
        private int _childDtmCount;
        private readonly object _channelChildDtmsSyncObject;
        private readonly DeviceModelWithChannels _deviceModel;

        #region ChildAdded Event

        public event EventHandler<ChildChangedEventArgs> ChildAdded;

        private void OnChildAdded(ChildChangedEventArgs e)
        {
            // Copying the delegate to a local means an unsubscribe on another thread between the
            // null check and the call cannot cause a null invocation.
            var handler = ChildAdded;
            handler?.Invoke(this, e);
        }

        #endregion

        #region ChildRemoved Event

        public event EventHandler<ChildChangedEventArgs> ChildRemoved;

        private void OnChildRemoved(ChildChangedEventArgs e)
        {
            var handler = ChildRemoved;
            handler?.Invoke(this, e);
        }

        #endregion

        #region ChildrenChanged Event

        public event EventHandler ChildrenChanged;

        /// <summary>
        /// ChildrenChanged is a plain EventHandler, so subscribers receive these args typed only as
        /// EventArgs.
        /// </summary>
        private void OnChildrenChanged(ChildChangedEventArgs e)
        {
            var handler = ChildrenChanged;
            handler?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// Step between consecutive channel numbers in CreateChannels.
        /// </summary>
        public int ChannelNumberIncrement { get; set; } = 1;

        public ChildSubTopology(IDtmComponent dtmComponent, DeviceModelWithChannels deviceModel)
        {
            this._dtmComponent = dtmComponent;
            this._deviceModel = deviceModel;

            _childDtmCount = 0;
            _channelChildDtms = new Dictionary<string, HashSet<Guid>>();
            _channelChildDtmsSyncObject = new object();

            TopologyChanged = null;
            MaxChildDtms = DefaultMaxChildDtms;
            MaxChildDtmsPerChannel = DefaultMaxChildDtmsPerChannel;
        }

        public int MaxChildDtms { get; set; }

        public int MaxChildDtmsPerChannel { get; set; }

        public IEnumerable<CommunicationChannelConfiguration> ChannelConfigurations { get; private set; }

        /// <summary>
        /// First argument is true when at least one child exists, second tells whether channels
        /// were reconfigured; only code outside the class can set it.
        /// </summary>
        public Action<bool, bool> TopologyChanged { private get; set; }

        public string ChannelName { get; set; }
        public int ChannelIndex { get; set; }
        public int ChannelStartNumber { get; set; }

        public BusCategory SupportedBuscategory { get; set; }

        /// <summary>
        /// Channel numbers run from ChannelStartNumber in steps of ChannelNumberIncrement, count
        /// times. Example: name "Channel", start 1, step 2, count 3 gives "Channel 1", "Channel 3",
        /// "Channel 5", each used as both id and display name.
        /// </summary>
        public void CreateChannels(int count, bool reconfigureChannels, Dictionary<string, HashSet<Guid>> channelChildDtms = null)
        {
            var channelConfigurations = new List<CommunicationChannelConfiguration>();
            var busCategory = SupportedBuscategory;

            for (var channelNumber = ChannelStartNumber; channelNumber < ChannelStartNumber +
                                                             (count * ChannelNumberIncrement); channelNumber += ChannelNumberIncrement)
            {
                var channel = new CommunicationChannelConfiguration(
                    string.Format("{0} {1}", ChannelName, channelNumber),
                    string.Format("{0} {1}", ChannelName, channelNumber),
                    new List<BusCategory> { busCategory });
                channelConfigurations.Add(channel);
            }

            // With a count of zero or less the loop adds nothing, so the previous
            // ChannelConfigurations stay and the component is not told; the child map below is
            // still rebuilt, empty.
            if (channelConfigurations.Any())
            {
                ChannelConfigurations = channelConfigurations;
                if (reconfigureChannels)
                {
                    _dtmComponent.Channels.SetCommunicationChannels(channelConfigurations);
                }
            }

            lock (_channelChildDtmsSyncObject)
            {
                // When no map is passed, child sets of channels whose id still exists are carried
                // over and channels no longer created lose their children. A passed map is taken
                // as is, without checking it against the new channels.
                if (channelChildDtms == null)
                {
                    channelChildDtms = new Dictionary<string, HashSet<Guid>>();
                    foreach (var channelConfiguration in channelConfigurations)
                    {
                        var childDtmSet = _channelChildDtms.ContainsKey(channelConfiguration.Id)
                                              ? _channelChildDtms[channelConfiguration.Id]
                                              : new HashSet<Guid>();
                        channelChildDtms.Add(channelConfiguration.Id, childDtmSet);
                    }
                }
                _channelChildDtms = channelChildDtms;
                // The count is recomputed from the sets, so it matches whichever map was chosen
                // above.
                _childDtmCount = channelChildDtms.Sum(channel => channel.Value.Count);
            }

            // Called outside the lock, so the callback does not run while the map is locked.
            OnTopologyChanged(reconfigureChannels);
        }

        /// <summary>
        /// Hands out the live dictionary, not a copy; the lock covers only reading the field.
        /// </summary>
        public Dictionary<string, HashSet<Guid>> GetChannelTopology()
        {
            lock (_channelChildDtmsSyncObject)
            {
                return _channelChildDtms;
            }
        }

        /// <summary>
        /// A channel qualifies when one of its bus categories is a slave category for one of the
        /// given protocol ids and it holds fewer than MaxChildDtmsPerChannel children. First throws
        /// when none qualifies.
        /// </summary>
        public ChannelReference GetFreeChannel(params Guid[] supportedProtocolId)
        {
            lock (_channelChildDtmsSyncObject)
            {
                var freeChannel = ChannelConfigurations.First(channelConfiguration => channelConfiguration.InitiallySupportedProtocols.Any(bc =>
                    bc.CommunicationType == BusCategory.CategoryType.Slave && supportedProtocolId.Contains(bc.ProtocolId))
                    && _channelChildDtms[channelConfiguration.Id].Count < MaxChildDtmsPerChannel);
                return new ChannelReference(_dtmComponent.RuntimeInformation.DtmSystemTag, freeChannel.Id);
            }
        }

        private void OnTopologyChanged(bool reconfigureChannels)
        {
            TopologyChanged?.Invoke(_childDtmCount > 0, reconfigureChannels);
        }

        /// <summary>
        /// Returns the first channel whose set holds the tag, or null. Callers that already hold
        /// the lock can call it, because C# locks are re-entrant on the same thread.
        /// </summary>
        private string GetChannelOfChildDtm(Guid childDtmSystemTag)
        {
            lock (_channelChildDtmsSyncObject)
            {
                foreach (var channel in _channelChildDtms)
                {
                    if (channel.Value.Contains(childDtmSystemTag))
                    {
                        return channel.Key;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Optional extra check run after the built-in limits; leaving it null accepts every child
        /// that passes them.
        /// </summary>
        public Func<Guid, TypeInfo, bool> ValidateAddChild { get; set; }

        #region AddChild

        /// <summary>
        /// The checks run in order: a tag already on any channel gives false before an unknown
        /// channel id throws, then the total limit, then the per-channel limit. Example: with
        /// MaxChildDtms 2 and two children on channel A, adding to an empty channel B returns false
        /// on the total limit. The hook runs outside the lock.
        /// </summary>
        public IAsyncResult BeginValidateAddChild(string channelId, TypeInfo typeInfo, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState)
        {
            var dtmOperation = new DtmOperation<bool>("ChildSubTopology.ValidateAddChild",
                op => {
                    lock (_channelChildDtmsSyncObject)
                    {
                        if (GetChannelOfChildDtm(dtmSystemTag) != null)
                        {
                            return false;
                        }
                        if (!_channelChildDtms.ContainsKey(channelId))
                        {
                            throw new FdtConfigurationErrorException();
                        }
                        if (_childDtmCount >= MaxChildDtms)
                        {
                            return false;
                        }
                        if (_channelChildDtms[channelId].Count >= MaxChildDtmsPerChannel)
                        {
                            return false;
                        }
                    }
                    return ValidateAddChild == null || ValidateAddChild(dtmSystemTag, typeInfo);
                },
                callback, asyncState);
            _dtmComponent.DtmOperation.Start(dtmOperation, DtmOperationExecutionType.External);
            return dtmOperation;
        }

        public bool EndValidateAddChild(IAsyncResult asyncResult)
        {
            return ((DtmOperation<bool>)asyncResult).GetResult();
        }

        /// <summary>
        /// Commits without checking the limits again, so it relies on a prior ValidateAddChild; an
        /// unknown channel id makes the dictionary indexer throw.
        /// </summary>
        public IAsyncResult BeginChildAdded(string channelId, TypeInfo typeInfo, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState)
        {
            var dtmOperation = new DtmOperation("ChildSubTopology.ChildAdded",
                op => {
                    lock (_channelChildDtmsSyncObject)
                    {
                        _channelChildDtms[channelId].Add(dtmSystemTag);
                        _childDtmCount++;
                    }

                    // Events are raised after leaving the lock, so handlers can call back into
                    // this class.
                    OnTopologyChanged(true);
                    OnChildAdded(new ChildChangedEventArgs{DtmSystemTag = dtmSystemTag});
                },
                callback, asyncState);
            _dtmComponent.DtmOperation.Start(dtmOperation);
            return dtmOperation;
        }

        public void EndChildAdded(IAsyncResult asyncResult)
        {
            ((DtmOperation)asyncResult).Wait();
        }

        #endregion

        #region RemoveChild

        /// <summary>
        /// Returns true only when the child is currently recorded on exactly that channel; an
        /// unknown channel id throws instead of returning false.
        /// </summary>
        public IAsyncResult BeginValidateRemoveChild(string channelId, Guid dtmSystemTag, AsyncCallback callback, object asyncState)
        {
            var dtmOperation = new DtmOperation<bool>("ChildSubTopology.ValidateRemoveChild",
                op => {
                    lock (_channelChildDtmsSyncObject)
                    {
                        if (!_channelChildDtms.ContainsKey(channelId))
                        {
                            throw new FdtConfigurationErrorException();
                        }

                        var channelIdOfChildDtm = GetChannelOfChildDtm(dtmSystemTag);

                        return channelIdOfChildDtm == channelId;
                    }
                },
                callback, asyncState);
            _dtmComponent.DtmOperation.Start(dtmOperation, DtmOperationExecutionType.External);
            return dtmOperation;
        }

        public bool EndValidateRemoveChild(IAsyncResult asyncResult)
        {
            return ((DtmOperation<bool>)asyncResult).GetResult();
        }

        /// <summary>
        /// Throws when no children are recorded at all, before the channel lookup; an unknown
        /// channel id makes the dictionary indexer throw.
        /// </summary>
        public IAsyncResult BeginChildRemoved(string channelId, Guid dtmSystemTag, AsyncCallback callback, object asyncState)
        {
            var dtmOperation = new DtmOperation("ChildSubTopology.ChildRemoved",
                op => {
                    lock (_channelChildDtmsSyncObject)
                    {
                        if (_childDtmCount == 0)
                        {
                            throw new FdtOperationFailedException("Failed to remove a child DTM. No child DTMs is available.");
                        }
                        _channelChildDtms[channelId].Remove(dtmSystemTag);
                        _childDtmCount--;
                    }

                    OnTopologyChanged(true);
                    OnChildRemoved(new ChildChangedEventArgs{DtmSystemTag = dtmSystemTag });
                },
                callback, asyncState);

            _dtmComponent.DtmOperation.Start(dtmOperation);
            return dtmOperation;
        }

        public void EndChildRemoved(IAsyncResult asyncResult)
        {
            ((DtmOperation)asyncResult).Wait();
        }

        #endregion

        #region RepositionChild

        /// <summary>
        /// Repositioning is always accepted, and the commit below changes nothing, since channel
        /// sets keep no order.
        /// </summary>
        public IAsyncResult BeginValidateRepositionChild(string channelId, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState)
        {
            var dtmOperation = new DtmOperation<bool>("ChildSubTopology.ValidateRepositionChild",
                op => true, callback, asyncState);
            _dtmComponent.DtmOperation.Start(dtmOperation, DtmOperationExecutionType.External);
            return dtmOperation;
        }

        public bool EndValidateRepositionChild(IAsyncResult asyncResult)
        {
            return ((DtmOperation<bool>)asyncResult).GetResult();
        }

        public IAsyncResult BeginChildRepositioned(string channelId, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState)
        {
            var dtmOperation = new DtmOperation("ChildSubTopology.ChildRepositioned",
                op => { }, callback, asyncState);
            _dtmComponent.DtmOperation.Start(dtmOperation);
            return dtmOperation;
        }

        public void EndChildRepositioned(IAsyncResult asyncResult)
        {
            ((DtmOperation)asyncResult).Wait();
        }

        #endregion

        #region SetAddresses

        /// <summary>
        /// Passes the addresses to the device model, raises ChildrenChanged, and returns the same
        /// list object it was given. It runs as a background operation and does not take the
        /// channel lock.
        /// </summary>
        public IAsyncResult BeginSetChildrenAddresses(string channelId, FdtList<DeviceAddressInfo> addressList, SetDeviceAddressMethod setAddressMode, ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            var dtmOperation = new DtmOperation<FdtList<DeviceAddressInfo>>("SetChildrenAddresses",
                operationContext => {
                    _deviceModel.SetChildrenAddresses(channelId, addressList, setAddressMode);
                    OnChildrenChanged(new ChildChangedEventArgs());

                    return addressList;
                },
                callback, asyncState);
            _dtmComponent.DtmOperation.Start(dtmOperation, DtmOperationExecutionType.Background);
            return dtmOperation;
        }

        /// <summary>
        /// The cast fails if the IAsyncResult did not come from BeginSetChildrenAddresses.
        /// </summary>
        public FdtList<DeviceAddressInfo> EndSetChildrenAddresses(IAsyncResult asyncResult)
        {
            return ((DtmOperation<FdtList<DeviceAddressInfo>>)asyncResult).GetResult();
        }

        #endregion
    }
}
