/*
 * Builds and reads channel parameter XML for TRFID channels. Writing requires a communication
 * channel, because an IO signal on its own is rejected. It emits an FDT root in the basic
 * namespace holding FDTChannelType, which carries the protocol GUID and version information, and
 * FDTBasicChannel, which carries the channel's tag and id. Reading first parses and
 * namespace-checks the root through GetRootFromXml and then branches on that namespace. The TRFID
 * branch can yield an IOSignalInfo, and the basic branch reads back exactly the tag and id that
 * writing emits.
 */
using System;
using System.Xml.Linq;
using Fdt.Datatypes;
using Fdt.Dtm;
using Fdt.Dtm.IO;
using Fdt.Dtm.Channels;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;

namespace Fdt.Transformers.TRFID
{
    /// <summary>
    /// Converts between communication-channel data and the channel parameter XML. It writes only
    /// the basic channel schema and reads either the TRFID or the basic schema, choosing by the
    /// root element's namespace.
    /// </summary>
    public class TRFIDFdtChannelParameterSchemaTransformer : FdtChannelParameterSchemaTransformer
    {
        /// <summary>
        /// Each of these namespaces is compared for equality against the parsed root's namespace to
        /// pick the reading branch.
        /// </summary>
        static readonly XNamespace NsChannelParameters = "x-schema:FDTTRFIDChannelParameterSchema.xml";
        static readonly XNamespace NsBasicChannelParameters = "x-schema:FDTBasicChannelParameterSchema.xml";
        /// <summary>
        /// Its string form becomes the gatewayBusCategory attribute; ProtocolId builds a fresh
        /// one-element array on each get.
        /// </summary>
        Guid protocolId = TRFIDBasicInfo.ProtocolId;
        public override Guid[] ProtocolId { get { return new[] { TRFIDBasicInfo.ProtocolId }; } }

        #region class FdtChannelParameterSchemaTransformer

        public override string CreateChannelParameterXml( IOSignalInfo ioSignalInfo, CommunicationChannelItem communicationChannelInfo, DeviceTypeInfo deviceTypeInfo )
        {
            CheckForNull( deviceTypeInfo );

            // Input parameter consistency check
            if( ioSignalInfo != null && communicationChannelInfo != null ) throw new FdtXmlTransformationException( "Only one of the properties IOSignalInfo and CommunicationChannelItem shall be set." );
            // Together with the check above, this lets only a lone communication channel through;
            // an IO signal alone, or both null, throws.
            if( communicationChannelInfo == null ) throw new FdtXmlTransformationException( "No data available in property IOSignalInfo or CommunicationChannelInfo." );

            // <FDT>
            XElement rootNode = new XElement( NsBasicChannelParameters + "FDT"
                , ( new XAttribute( XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString() ) ) );
            // <FDTChannelType>
            XElement fdtChannelType = new XElement( NsBasicChannelParameters + "FDTChannelType" );
            // The channel type is tagged with the TRFID protocol GUID as its gateway bus category.
            fdtChannelType.Add( new XAttribute( "gatewayBusCategory", this.protocolId.ToString() ) );
            // The version element becomes a child of FDTChannelType, before the channel element is
            // added to the root.
            fdtChannelType.Add( DtmParameterSchemaTransformer.CreateVersionInformationElement( deviceTypeInfo ) );
            rootNode.Add( fdtChannelType );

            XElement channelElement = new XElement( NsBasicChannelParameters + "FDTBasicChannel" );

            string globalCommChannelId = communicationChannelInfo.Id;
            string globalCommChannelLabel = communicationChannelInfo.Label;
            // The Label becomes fdt:tag and the Id becomes fdt:id, which are the attributes the
            // basic branch of CreateChannelInfoFromXml reads.
            channelElement.Add( new XAttribute( Fdt121Schema.NsFdt + "tag", globalCommChannelLabel ) );
            channelElement.Add( new XAttribute( Fdt121Schema.NsFdt + "id", globalCommChannelId ) );
            rootNode.Add( channelElement );

            // XElement.ToString gives indented XML with no XML declaration.
            return rootNode.ToString();
        }

        /// <summary>
        /// Both outputs start as null, and at most one is set. Documents in the TRFID schema never
        /// yield communication-channel data.
        /// </summary>
        public override void CreateChannelInfoFromXml( string xml, out IOSignalInfo ioSignalInfo, out CommunicationChannelItem communicationChannelInfo )
        {
            // Out parameters must be assigned before the early returns below, so both start as
            // null.
            ioSignalInfo = null;
            communicationChannelInfo = null;
            XElement rootElement = GetRootFromXml( xml );
            string globalCommChannelId, globalCommChannelLabel;
            // GetRootFromXml already rejects every other namespace, so exactly one of the two
            // branches runs.
            if( rootElement.Name.Namespace == NsChannelParameters )
            {
                XElement fdtChannelElement = GetElementWithCheck( rootElement, NsChannelParameters, "FDTChannel" );
                string signalId = GetAttributeWithCheck( fdtChannelElement, Fdt121Schema.NsFdt, "id" ).Value;
                string label = GetAttributeWithCheck( fdtChannelElement, Fdt121Schema.NsFdt, "tag" ).Value;
                bool readSignal = GetAttributeWithCheck( fdtChannelElement, "protectedByChannelAssignment" ).Value == "0" ? false : true;
                bool inputSignal = GetAttributeWithCheck( fdtChannelElement, Fdt121Schema.NsFdt, "signalType" ).Value == "input" ? true : false;
                uint byteLength;
                // The bare catch replaces any failure in this try, including non-numeric, negative
                // or overflowing text such as "-4", with a single message.
                try { byteLength = uint.Parse( GetAttributeWithCheck( fdtChannelElement, "byteLength" ).Value ); }
                catch { throw new FdtXmlTransformationException( "Invalid value in attribute byteLength." ); }
                // Only 4-byte float signals are taken. Any other length or type returns with both
                // outputs left null.
                if( byteLength != 4 ) return; // 'None'
                // The data type is read only once the length is 4, and the comparison with "float"
                // is case-sensitive, so "Float" returns with no signal.
                string dataTypeName = GetAttributeWithCheck( fdtChannelElement, Fdt121Schema.NsFdt, "dataType" ).Value;
                if( dataTypeName != "float" ) return;  // 'None'
                XAttribute applicationTagAttribute = fdtChannelElement.Attribute( "frameApplicationTag" );
                string applicationTag = applicationTagAttribute != null ? applicationTagAttribute.Value : "";
                XElement readCommand = fdtChannelElement.Element( NsChannelParameters + "ReadCommand" );
                XAttribute descriptorAttribute = fdtChannelElement.Attribute( Fdt121Schema.NsFdt + "descriptor" );
                // The signal is keyed by the fdt:id value, and the descriptor is copied only when
                // that attribute is present.
                ioSignalInfo = new IOSignalInfo( signalId );
                if( descriptorAttribute != null ) ioSignalInfo.Descriptor = descriptorAttribute.Value;
                // A 4-byte float maps to the IEC REAL type.
                ioSignalInfo.IECDatatype = IECDatatype.REAL;
            }
            else if( rootElement.Name.Namespace == NsBasicChannelParameters )
            {
                // A basic document must contain an FDTBasicChannel element, whose id and tag
                // become the channel item.
                XElement fdtChannelElement = GetElementWithCheck( rootElement, NsBasicChannelParameters, "FDTBasicChannel" );
                globalCommChannelId = GetAttributeWithCheck( fdtChannelElement, Fdt121Schema.NsFdt, "id" ).Value;
                globalCommChannelLabel = GetAttributeWithCheck( fdtChannelElement, Fdt121Schema.NsFdt, "tag" ).Value;
                communicationChannelInfo = new CommunicationChannelItem( globalCommChannelId, globalCommChannelLabel );
            }
        }
        /// <summary>
        /// Parse failures, an empty input and a wrong root namespace all surface as
        /// FdtXmlTransformationException. The namespace exception thrown inside the try is caught
        /// and wrapped again with the generic message.
        /// </summary>
        private XElement GetRootFromXml( string xml )
        {
            // Null and empty input fail here with the same message as a parse failure.
            if( string.IsNullOrEmpty( xml ) ) throw new FdtXmlTransformationException( "XML does not comply with FDTTRFIDChannelParameterSchema definition." );
            try
            {
                XDocument document = XDocument.Parse( xml );
                XElement rootElement = document.Root;
                // XDocument.Parse has already succeeded at this point, so Root is set and only its
                // namespace is checked.
                if( rootElement.Name.Namespace != NsChannelParameters && rootElement.Name.Namespace != NsBasicChannelParameters )
                    throw new FdtXmlTransformationException( string.Format( "Invalid document name space '{0}'.",
                        rootElement.Name.NamespaceName ) );
                return rootElement;
            }
            catch( Exception e )
            {
                // The caught exception is kept as the inner exception, so the parser error or the
                // namespace message stays available to callers.
                throw new FdtXmlTransformationException( "XML does not comply with FDTTRFIDChannelParameterSchema definition.", e );
            }
        }

        #endregion

    }
}
