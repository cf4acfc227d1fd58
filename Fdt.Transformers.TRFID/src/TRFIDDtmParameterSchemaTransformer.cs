/*
 * Converts TRFID device parameters between FDT DTM parameter XML and the FDT address and network
 * data objects, in both directions. CreateDeviceInformationXml builds a DtmDevice element from
 * address, channel and network data, and ReadProtocolSpecificInformationFromXml rebuilds address
 * and network data from such an element. SetActiveProtocol and ChangeAddress edit an existing
 * serialized document in place and return it re-serialized. The slave address is kept in
 * BusInformation/SlaveAddress, while tags, addressing mode, active protocol, revision and polling
 * range go through TRFIDExtensions. ReadTRFIDActiveProtocolIdWithCheck is the shared gate that
 * requires the basic TRFID id in any protocol list passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Fdt.Dtm.Channels;
using Fdt.Dtm.Network;
using Fdt.Dtm.IO;
using Fdt;

using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;

namespace Fdt.Transformers.TRFID
{
    /// <summary>
    /// Transformer of the DTM parameter schema for the TRFID protocol.
    /// </summary>
    public class TRFIDDtmParameterSchemaTransformer : DtmParameterSchemaTransformer
    {
        /// <summary>
        /// ProtocolId
        /// </summary>
        public override Guid[] ProtocolId
        {
            get
            {
                // A new one-element array is built on every get, so callers that change it do not
                // affect later reads.
                return new Guid[] { TRFIDBasicInfo.ProtocolId };
            }
        }

        /// <summary>
        /// SetActiveProtocol
        /// </summary>
        public override string SetActiveProtocol(string oldParameterDocument, List<Guid> activeProtocolId)
        {
            // Every failure in this block, including the ones raised inside it, reaches the caller
            // as a FdtXmlTransformationException with the schema-compliance message and the
            // original as inner exception.
            try
            {
                XElement root = GetRootFromXml(oldParameterDocument);
                XElement device = GetElementWithCheck(root, NsParameters, "DtmDevice");

                TRFIDExtensions trfidExtensions = null;
                // TRFIDExtensions is built with false here, unlike the true used when creating
                // XML. Failure to read it is tolerated as long as activeProtocolId contains the
                // basic TRFID id; otherwise the check call throws.
                try
                {
                    trfidExtensions = new TRFIDExtensions(device, false);
                }
                catch (Exception ex)
                {
                    if (ReadTRFIDActiveProtocolIdWithCheck(activeProtocolId) != TRFIDBasicInfo.ProtocolId)
                    {
                        throw new FdtXmlTransformationException("Missing or incomplete mandatory FdtTRFIDExtension in Parameter XML", ex);
                    }
                }

                if (trfidExtensions != null)
                {
                    // The extensions only exist when they could be read, so an unreadable document
                    // is returned re-serialized without a stored protocol id.
                    trfidExtensions.ActiveProtocolId = ReadTRFIDActiveProtocolIdWithCheck(activeProtocolId);
                }

                return root.ToString();
            }
            catch (Exception ex)
            {
                throw new FdtXmlTransformationException("XML does not comply with DTMParameterSchema definition.", ex);
            }
        }

        /// <summary>
        /// ChangeAddress
        /// </summary>
        public override string ChangeAddress(string oldParameterDocument, AddressInfo newAddress, List<Guid> activeProtocolId)
        {
            // Takes the first TRFID-typed entry of newAddress.DeviceAddresses. With a null
            // AddressInfo, a null list, or no TRFID entry, the document is returned untouched and
            // is not even parsed.
            TRFIDDeviceAddress address = GetTRFIDDeviceAddress(ref newAddress);
            if (address == null)
            {
                return oldParameterDocument;
            }

            try
            {
                // Verify runs outside the later try, so an invalid address reaches the caller with
                // this message and is not wrapped again.
                address.Verify();
            }
            catch (Exception ex)
            {
                throw new FdtXmlTransformationException("Invalid parameter newAddress.", ex);
            }

            try
            {
                XElement root = GetRootFromXml(oldParameterDocument);
                XElement device = GetElementWithCheck(root, NsParameters, "DtmDevice");

                // ShortAddress goes into the existing slaveAddress attribute; if the document has
                // no BusInformation or SlaveAddress element, nothing is written there, and no
                // error is raised.
                SetSlaveAddressFromDtmDevice(device, address.ShortAddress);

                TRFIDExtensions trfidExtensions = null;
                try
                {
                    trfidExtensions = new TRFIDExtensions(device, false);
                }
                catch (Exception ex)
                {
                    if (ReadTRFIDActiveProtocolIdWithCheck(activeProtocolId) != TRFIDBasicInfo.ProtocolId)
                    {
                        throw new FdtXmlTransformationException("Missing or incomplete mandatory FdtTRFIDExtension in Parameter XML", ex);
                    }
                }

                if (trfidExtensions != null)
                {
                    trfidExtensions.ActiveProtocolId = ReadTRFIDActiveProtocolIdWithCheck(activeProtocolId);
                    // The tags and addressing mode are only written into readable extensions,
                    // while the slave address above is written whether or not they exist.
                    trfidExtensions.LongTag = address.LongTag;
                    trfidExtensions.ShortTag = address.ShortTag;
                    trfidExtensions.Mode = address.AddressingMode;
                }

                return root.ToString();
            }
            catch (Exception ex)
            {
                throw new FdtXmlTransformationException("XML does not comply with DTMParameterSchema definition.", ex);
            }
        }

        /// <summary>
        /// ChangeNetworkDataInfo
        /// </summary>
        public override string ChangeNetworkDataInfo(string oldParameterDocument, NetworkDataInfo newInfo, List<Guid> activeProtocolId)
        {
            // newInfo is ignored; the returned document is the same string that was passed in.
            return oldParameterDocument;
        }


        /// <summary>
        /// CreateDeviceInformationXml
        /// </summary>
        protected override XElement CreateDeviceInformationXml(AddressInfo addressInfo, ProcessDataInfo processDataInfo,
                                                               CommunicationChannelInfo channelInfo, NetworkDataInfo networkDataInfo,
                                                               string systemGuiLabel, List<Guid> activeProtocolId)
        {
            XElement device = new XElement(NsParameters + "DtmDevice");
            // Only the first device address is used, and it must be a DeviceAddress of
            // TRFIDDeviceAddress or the cast throws InvalidCastException.
            DeviceAddress<TRFIDDeviceAddress> dh = (DeviceAddress<TRFIDDeviceAddress>)addressInfo.DeviceAddresses[0];
            device.Add(new XAttribute(Fdt121Schema.NsFdt + "tag", systemGuiLabel));

            // Process signals and communication channels are flattened into one ChannelReferences
            // element, process items first; the element is attached only if at least one reference
            // was produced.
            XElement channelRefs = new XElement(Fdt121Schema.NsFdt + "ChannelReferences");
            if (processDataInfo != null)
            {
                CreateProcessChannelReference(processDataInfo.ProcessDataItems, channelRefs);
            }
            if (channelInfo != null)
            {
                CreateCommunicationChannelReference(channelInfo.ChannelItems, channelRefs);
            }

            if (channelRefs.Elements().Count() > 0)
            {
                device.Add(channelRefs);
            }


            // The BusInformation element declares the fdt prefix for the FDT namespace so that
            // serialized fdt-qualified names below it carry that prefix.
            XElement bus = new XElement(NsParameters + "BusInformation", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            XElement slave = new XElement(NsParameters + "SlaveAddress");
            // The short address is written as a plain integer string, which
            // GetSlaveAddressFromDtmDevice parses back with int.Parse.
            slave.Add(new XAttribute("slaveAddress", dh.ProtocolSpecificDeviceAddress.ShortAddress.ToString()));
            bus.Add(slave);
            device.Add(bus);

            // True here, against false when reading existing XML. The active protocol must include
            // the basic TRFID id or the check throws.
            TRFIDExtensions trfidExtensions = new TRFIDExtensions(device, true);
            trfidExtensions.ActiveProtocolId = ReadTRFIDActiveProtocolIdWithCheck(activeProtocolId);
            trfidExtensions.LongTag = dh.ProtocolSpecificDeviceAddress.LongTag;
            trfidExtensions.ShortTag = dh.ProtocolSpecificDeviceAddress.ShortTag;
            trfidExtensions.Mode = dh.ProtocolSpecificDeviceAddress.AddressingMode;
            
            // networkDataInfo is verified and its first item is cast to the TRFID network data
            // type before anything is read from it.
            networkDataInfo.Verify();
            TRFIDNetworkData tRFIDNetworkData = ((NetworkData<TRFIDNetworkData>)networkDataInfo.NetworkDataItems[0]).ProtocolSpecificNetworkData;

			// Null revision and polling range become 0 and the enum default. Freshly created basic
			// network data has both null, so it yields 0 and the default.
			trfidExtensions.TRFIDVersion = tRFIDNetworkData.TRFIDRevision ?? 0;
            trfidExtensions.PollingAddressRange = tRFIDNetworkData.PollingAddressRange ?? default(TRFIDNetworkData.PollingAddressRangeSelection);

            return device;

        }

        /// <summary>
        /// ReadProtocolSpecificInformationFromXml
        /// </summary>
        protected override void ReadProtocolSpecificInformationFromXml(XElement root, ref AddressInfo addressInfo, ref NetworkDataInfo networkDataInfo,
                                                                       out List<Guid> activeProtocolId)
        {
            // DtmDevice and its fdt tag attribute are mandatory. The TRFID extensions are
            // optional: any exception while reading them is swallowed.
            XElement device = GetElementWithCheck(root, NsParameters, "DtmDevice");

            // Defaults to the basic TRFID id and is replaced only by the id stored in readable
            // extensions.
            activeProtocolId = new List<Guid>() { TRFIDBasicInfo.ProtocolId };
            if (device.Attribute(Fdt121Schema.NsFdt + "tag") == null)
            {
                throw new FdtXmlTransformationException("Missing Tag Information");
            }

            TRFIDExtensions trfidExtensions = null;
            try
            {
                trfidExtensions = new TRFIDExtensions(device, false);
            }
            catch { }

            if (trfidExtensions != null)
            {
                activeProtocolId = new List<Guid>() { trfidExtensions.ActiveProtocolId };
            }

            // A missing BusInformation or SlaveAddress yields null and takes the else branch. A
            // present but non-numeric value throws instead.
            int? slaveAddress = GetSlaveAddressFromDtmDevice(device);

            if (slaveAddress.HasValue)
            {
                // A caller-supplied AddressInfo is kept only if it verifies and holds a TRFID
                // entry; a verified one without such an entry is replaced by a fresh default built
                // for the active protocol.
                if (addressInfo == null)
                {
                    addressInfo = CreateAddressInfo(activeProtocolId[0]);
                }
                else
                {
                    try
                    {
                        addressInfo.Verify();
                    }
                    catch (Exception ex)
                    {
                        throw new FdtXmlTransformationException("Invalid Address Information", ex);
                    }

                    if (GetTRFIDDeviceAddress(ref addressInfo) == null)
                    {
                        addressInfo = CreateAddressInfo(activeProtocolId[0]);
                    }
                }

                TRFIDDeviceAddress address = GetTRFIDDeviceAddress(ref addressInfo);

                // With extensions, mode and tags come from them and ShortAddress from the slave
                // address. Otherwise the address keeps its existing tags.
                if (trfidExtensions != null)
                {
                    address.AddressingMode = trfidExtensions.Mode;
                    address.LongTag = trfidExtensions.LongTag;
                    address.ShortTag = trfidExtensions.ShortTag;
                    address.ShortAddress = slaveAddress.Value;
                }

                // For the basic protocol, the mode read from extensions is overridden with the
                // default. Example: extensions give a non-default mode, active id is basic, so the
                // mode ends as default and ShortAddress equals the parsed slave address.
                if (activeProtocolId[0] == TRFIDBasicInfo.ProtocolId)
                {
                    address.AddressingMode = default(TRFIDDeviceAddress.AddressingModeSelection);
                    address.ShortAddress = slaveAddress.Value;
                }

                // Network data supplied by the caller is left as it is; only a null argument gets
                // a new basic object.
                if (networkDataInfo != null)
                {
                    return;
                }

                if (trfidExtensions != null)
                {
                    // Revision and polling range are copied over from the extensions; without them
                    // both stay null, as created.
                    networkDataInfo = CreateTRFIDBasicNetworkDataInfo();
                    var nData = ((NetworkData<TRFIDNetworkData>)networkDataInfo.NetworkDataItems[0]).ProtocolSpecificNetworkData;

                    nData.TRFIDRevision = trfidExtensions.TRFIDVersion;
                    nData.PollingAddressRange = trfidExtensions.PollingAddressRange;
                }
                else
                {
                    networkDataInfo = CreateTRFIDBasicNetworkDataInfo();
                }
            }
            else
            {
                // Without a slave address in the XML, the caller's address information is
                // discarded and network data is left unchanged.
                addressInfo = null;
            }
        }


        /// <summary>
        /// CreateAddressInfo
        /// </summary>
        public static AddressInfo CreateAddressInfo(Guid protocolId)
        {
            // The single TRFID entry starts with 0, two empty strings and the default addressing
            // mode, and is wrapped under the given protocol id.
            DeviceAddress<TRFIDDeviceAddress> dh = new DeviceAddress<TRFIDDeviceAddress>();
            AddressInfo addressInfo = new AddressInfo(protocolId);

            TRFIDDeviceAddress trfidDeviceAddress = new TRFIDDeviceAddress(0, "", "", default(TRFIDDeviceAddress.AddressingModeSelection));

            dh.ProtocolSpecificDeviceAddress = trfidDeviceAddress;
            addressInfo.DeviceAddresses = new FdtList<DeviceAddress>(dh);

            return addressInfo;
        }

        private NetworkDataInfo CreateTRFIDBasicNetworkDataInfo()
        {
            // Always tagged with the basic TRFID id, whatever protocol the extensions report, and
            // holding one TRFID item whose revision and polling range are both null.
            NetworkDataInfo networkDataInfo = new NetworkDataInfo(TRFIDBasicInfo.ProtocolId, false);
            NetworkData<TRFIDNetworkData> networkData = new NetworkData<TRFIDNetworkData>(1,
                new TRFIDNetworkData(null, null)
                );

            networkDataInfo.NetworkDataItems = new FdtList<NetworkDataItem>(networkData);

            return networkDataInfo;
        }

        /// <summary>
        /// Scans in list order and returns the first TRFID-typed entry; the ref argument is read
        /// but never reassigned.
        /// </summary>
        public static TRFIDDeviceAddress GetTRFIDDeviceAddress(ref AddressInfo addressInfo)
        {
            if (addressInfo == null) return null;
            if (addressInfo.DeviceAddresses == null) return null;

            foreach (DeviceAddress address in (List<DeviceAddress>)addressInfo.DeviceAddresses)
            {
                if (address is DeviceAddress<TRFIDDeviceAddress>)
                {
                    return (address as DeviceAddress<TRFIDDeviceAddress>).ProtocolSpecificDeviceAddress;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first: each IOSignalInfo adds a ChannelReference with its Id as idref, and each
        /// ProcessDataGroup is walked recursively at its position, keeping document order. Other
        /// item types add nothing.
        /// </summary>
        private static void CreateProcessChannelReference(FdtList<ProcessDataItem> items, XElement channelRefs)
        {
            if (items == null)
            {
                return;
            }

            foreach (ProcessDataItem cie in items)
            {
                if (cie is IOSignalInfo)
                {
                    string id = (cie as IOSignalInfo).Id;

                    XElement ch = new XElement(Fdt121Schema.NsFdt + "ChannelReference",
                                                new XAttribute("idref", id)
                                                );
                    channelRefs.Add(ch);
                }
                if (cie is ProcessDataGroup)
                {
                    CreateProcessChannelReference((cie as ProcessDataGroup).ProcessDataItems, channelRefs);
                }
            }

            return;
        }

        /// <summary>
        /// Same depth-first walk for communication channels, recursing through ModuleChannelGroup
        /// entries and ignoring other channel item types.
        /// </summary>
        private static void CreateCommunicationChannelReference(FdtList<ChannelItem> items, XElement channelRefs)
        {
            if (items == null)
            {
                return;
            }

            foreach (ChannelItem cie in items)
            {
                if (cie is CommunicationChannelItem)
                {
                    string id = (cie as CommunicationChannelItem).Id;

                    XElement ch = new XElement(Fdt121Schema.NsFdt + "ChannelReference",
                                                new XAttribute("idref", id)
                                                );
                    channelRefs.Add(ch);
                }

                if (cie is ModuleChannelGroup)
                {
                    CreateCommunicationChannelReference((cie as ModuleChannelGroup).ChannelItems, channelRefs);
                }
            }

            return;

        }

        /// <summary>
        /// GetSlaveAddressFromDtmDevice
        /// </summary>
        private static int? GetSlaveAddressFromDtmDevice(XElement xml)
        {
            // Returns null only when BusInformation or SlaveAddress is absent; a present
            // SlaveAddress must carry the attribute.
            XElement busInformation = xml.Element(NsParameters + "BusInformation");

            int? slaveAddress = null;

            if (busInformation != null)
            {
                XElement slaveAddressElement = busInformation.Element(NsParameters + "SlaveAddress");
                if (slaveAddressElement != null)
                {
                    XAttribute slaveAddressAttribute = GetAttributeWithCheck(slaveAddressElement, "slaveAddress");

                    try
                    {
                        // Example: "12" gives 12, while "abc" or an empty value fails and is
                        // rethrown as a schema exception.
                        slaveAddress = int.Parse(slaveAddressAttribute.Value);
                    }
                    catch (Exception ex)
                    {
                        throw new FdtXmlTransformationException("XML does not comply with DTMParameterSchema definition. (illegal value in <slaveAddress>", ex);
                    }
                }
            }
            return slaveAddress;
        }

        /// <summary>
        /// SetSlaveAddressFromDtmDevice
        /// </summary>
        private static void SetSlaveAddressFromDtmDevice(XElement xml, int slaveAddress)
        {
            XElement busInformation = xml.Element(NsParameters + "BusInformation");
            // Missing elements return silently, so a document without bus information keeps no
            // slave address after ChangeAddress.
            if (busInformation == null) return;

            XElement slaveAddressElement = busInformation.Element(NsParameters + "SlaveAddress");
            if (slaveAddressElement == null) return;

            XAttribute slaveAddressAttribute = GetAttributeWithCheck(slaveAddressElement, "slaveAddress");
            if (slaveAddressAttribute == null)
            {
                throw new FdtXmlTransformationException("XML does not comply with DTMParameterSchema definition. (missing <slaveAddress>");
            }

            slaveAddressAttribute.Value = slaveAddress.ToString();
        }

        /// <summary>
        /// ReadTRFIDActiveProtocolIdWithCheck
        /// </summary>
        public static Guid ReadTRFIDActiveProtocolIdWithCheck(List<Guid> activeProtocolId)
        {
            // Null is rejected outright. An empty list, or one without the basic TRFID id, reaches
            // the throw at the end.
            if (activeProtocolId == null)
            {
                throw new FdtXmlTransformationException("Parameter ActiveProtocolId must not be null.");
            }


            // Duplicates and other ids in the list are allowed; the first match is returned, and
            // it is always the basic TRFID id itself.
            foreach (Guid id in activeProtocolId)
            {
                if (id == TRFIDBasicInfo.ProtocolId)
                {
                    return id;
                }
            }

            throw new FdtXmlTransformationException("ActiveProtocolId must contain an TRFID protocol id.");
        }
    }
}
