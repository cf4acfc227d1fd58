/*
 * Gives each of its seven IChildDtmEvents notifications an empty virtual body, so an instance
 * ignores these child DTM change events and a subclass overrides only the ones it needs.
 */
using System;
using Fdt;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    public class ChildDtmEventsDummy : IChildDtmEvents
    {
        /// <summary>
        /// An override need not call the base method, since it does nothing.
        /// </summary>
        public virtual void AddressInfoChanged(Guid childDtmSystemTag, Guid protocolId) { }
        public virtual void NetworkDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedNetworkDataItems){}
        public virtual void ProcessDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedIoSignalInfos) { }
        public virtual void InstanceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData) { }
        public virtual void InstanceDataValueChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData) { }
        public virtual void DeviceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData) { }
        public virtual void GeneralChildDataChanged(Guid childDtmSystemTag) { }
    }
}
