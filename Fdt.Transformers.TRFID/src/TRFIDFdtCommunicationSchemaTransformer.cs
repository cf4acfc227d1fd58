/*
 * Converts TRFID communication messages between FDT XML strings and typed message objects, in both
 * directions: connect, disconnect, data exchange (transaction), subscribe, unsubscribe, abort and
 * communication error. Every parser starts with CreateXElementWithCheck and then finds its element
 * by a descendant search in the TRFID communication namespace. It reads attributes through shared
 * helpers that turn missing, empty or unparsable values into FdtXmlTransformationException.
 * Writers that take a message object reject null, cast to the TRFID type and build a fresh FDT
 * root in the same namespace. Connect requests have a basic form and an extended inline-schema
 * form: the parser picks by which ConnectRequest element is present, the writer by protocol id.
 * The inherited Fdt120Compatibility flag, set true by the constructor, controls some attributes
 * and warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Fdt;
using Fdt.Communication;
using Fdt.Datatypes;
using Fdt.Frame;

using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using System.Xml;

namespace Fdt.Transformers.TRFID
{
    /// <summary>
    /// FDT Schema transformer for TRFID Communication
    /// <para>Last checked: 13.11.2009</para>
    /// </summary>
    public class TRFIDFdtCommunicationSchemaTransformer : FdtCommunicationSchemaTransformer
    {
        /// <summary>
        /// The settings content namespace of TRFID FdtCommunicationSchemaTransformers. This is
        /// needed to overcome the absence of a version information within the TRFID's FDT 1.2
        /// communication schema xml files.
        /// </summary>
        private static readonly XNamespace NsTRFIDCommunication = @"x-schema:FDTTRFIDCommunicationSchema.xml";

        /// <summary>
        /// Used to map TRFIDCommunicationSchema to possible inline-schema content
        /// </summary>
        private static readonly XNamespace NsTRFIDCommunicationExtended = @"x-schema:#FDTTRFID_ExtendedCommunicationSchema";

        /// <summary>
        /// Reports exactly one supported protocol, the basic TRFID protocol id; a new array is
        /// built on every read, so changing the returned array has no effect on later reads.
        /// </summary>
        public override Guid[] ProtocolId
        {
            get { return new Guid[] { TRFIDBasicInfo.ProtocolId }; }
        }

        /// <summary>
        /// Returns true unconditionally, so callers treat this protocol as able to carry data the
        /// device sends on its own; the subscribe, unsubscribe and burstFrame handling below
        /// belongs to that path.
        /// </summary>
        public override bool IsDeviceInitiatedDataTransferSupportedByProtocol
        {
            get { return true; }
        }



        /// <summary>
        /// Every instance starts in FDT 1.20 compatibility mode. While the flag stays true, the
        /// basic connect request omits fdt:systemTag, transaction responses never get a burstFrame
        /// attribute, and the subscribe and unsubscribe writers trace a warning.
        /// </summary>
        public TRFIDFdtCommunicationSchemaTransformer()
        {
            Fdt120Compatibility = true;
        }



        /// <summary>
        /// Method which creates a connect request from the passed xml document and returns it   
        /// </summary>
        /// <param name="xmlConnectRequest">The xml connect request to parse.</param>
        /// <param name="xmlParameterDocument">The parameters document which relates to this connect request</param>
        /// <param name="fdt121SystemTag">The fdt system tag of the currently used device.</param>
        /// <param name="activeProtocolId">active Protocol id</param>
        public override ConnectRequest CreateConnectRequestFromXml(string xmlConnectRequest, string xmlParameterDocument, string fdt121SystemTag, List<Guid> activeProtocolId)
        {
            // The system tag is checked before the XML is parsed, so a null or empty tag fails
            // even for a well-formed document; both branches below later turn it into a Guid with
            // CreateGuidWithCheck.
            if (String.IsNullOrEmpty(fdt121SystemTag))
                throw new FdtXmlTransformationException("Fdt121SystemTag is invalid.");

            // Null, empty and malformed input all end here as FdtXmlTransformationException; only
            // the root element is passed on, so the branch decision below looks at the root's
            // direct children.
            XElement rootElement = CreateXElementWithCheck(xmlConnectRequest);

            // The extended parser is used only when the extended ConnectRequest is a direct child
            // of the root. Otherwise the basic form is assumed, and the basic parser throws if its
            // own elements are absent. Only the extended branch uses activeProtocolId; the basic
            // branch always stamps the basic protocol id.
            if (CheckInlineSchema(rootElement))
                return CreateConnectRequestFromExtendedXml(rootElement, fdt121SystemTag, activeProtocolId);

            return CreateConnectRequestFromBasicXml(rootElement, fdt121SystemTag);
        }

        /// <summary>
        /// Method which creates a connect request from the passed xml document and returns it   
        /// </summary>
        /// <param name="rootElement">The root element of the connect request</param>
        /// <param name="fdt121SystemTag">The fdt system tag of the currently used device.</param>
        /// <param name="activeProtocolId">active Protocol id</param>
        private ConnectRequest CreateConnectRequestFromExtendedXml(XElement rootElement, string fdt121SystemTag, List<Guid> activeProtocolId)
        {
            // Unlike the basic parser, this requires ConnectRequest in the extended namespace
            // directly under the root. shortAddress, shortTag, longTag and addressingMode are all
            // mandatory, and a missing one throws.
            var connectRequest = GetElementWithCheck(rootElement, NsTRFIDCommunicationExtended, "ConnectRequest");

            // shortAddress must parse as an int; for example '5' gives 5, while an empty value or
            // 'x' throws with the attribute name in the message.
            int shortAddress = ParseIntWithCheck(GetAttributeWithCheck(connectRequest, "shortAddress"));
            string shortTag = GetAttributeWithCheck(connectRequest, "shortTag").Value;
            string longTag = GetAttributeWithCheck(connectRequest, "longTag").Value;

            // The tag is converted only after the mandatory attributes have been read, so for a
            // document that is missing an attribute and also has a bad system tag, the missing
            // attribute is reported.
            Guid gFdtSystemTag = CreateGuidWithCheck(fdt121SystemTag);

            TRFIDDeviceAddress.AddressingModeSelection addressingMode;
            // The match is exact and case-sensitive, so 'ShortTag' or an empty value falls to
            // default and throws. These four strings are the same ones
            // CreateConnectRequestExtendedXml writes, so a request written there reads back with
            // the same mode.
            switch (GetAttributeWithCheck(connectRequest, "addressingMode").Value)
            {
                case @"shortTag":
                    addressingMode = TRFIDDeviceAddress.AddressingModeSelection.ShortTag;
                    break;
                case @"longTag":
                    addressingMode = TRFIDDeviceAddress.AddressingModeSelection.LongTag;
                    break;
                case @"shortAddress":
                    addressingMode = TRFIDDeviceAddress.AddressingModeSelection.ShortAddress;
                    break;
                case @"longAddress":
                    addressingMode = TRFIDDeviceAddress.AddressingModeSelection.LongAddress;
                    break;
                default:
                    throw new FdtXmlTransformationException("Undefined enum value in addressingMode");
            }

            //Only for validation, the long address is not used after this check
            try
            {
                // Each of the five long address bytes must be present and parse into 0 to 255; for
                // example '256' or '-1' makes byte.Parse throw.
                byte.Parse(GetAttributeWithCheck(connectRequest, "longAddressByte1").Value);
                byte.Parse(GetAttributeWithCheck(connectRequest, "longAddressByte2").Value);
                byte.Parse(GetAttributeWithCheck(connectRequest, "longAddressByte3").Value);
                byte.Parse(GetAttributeWithCheck(connectRequest, "longAddressByte4").Value);
                byte.Parse(GetAttributeWithCheck(connectRequest, "longAddressByte5").Value);
            }
            catch
            {
                // The bare catch also catches the exception GetAttributeWithCheck raises for a
                // missing attribute, so an absent byte and an out-of-range byte both end with this
                // one message and no inner exception.
                throw new FdtXmlTransformationException("Invalid LongAddress in ConnectRequest");
            }

            //Option for WLAN slaves. Not used!
            var ipAddressAttr = connectRequest.Attribute("ipAddress");
            // Read only when present; an absent ipAddress or port is not an error.
            if (ipAddressAttr != null)
            {
                //not used
                string ipAddress = ipAddressAttr.Value;
            }

            var portAttr = connectRequest.Attribute("port");
            if (portAttr != null)
            {
                //not used
                uint port = uint.Parse(portAttr.Value);
            }

            //It's unusal to use the network id parameter in a connect request!
            //Don't use it, but validate it.
            var networkIdAttr = connectRequest.Attribute("networkID");
            // A present networkID must fit 0 to 65535; a bad value raises ushort.Parse's own
            // FormatException or OverflowException, not FdtXmlTransformationException.
            if (networkIdAttr != null)
                ushort.Parse(networkIdAttr.Value);

            // The address keeps the short address, both tags and the chosen mode, so the extended
            // form can address a device by tag, which the basic form cannot.
            var address = new TRFIDDeviceAddress(shortAddress, shortTag, longTag, addressingMode);
            // The protocol id comes from the active protocol list through the parameter schema
            // transformer's check helper, not from this class. CreateConnectRequestXml later
            // compares it with the basic id to choose the writer, so this id decides how the
            // request is written back.
            var result = new TRFIDConnectRequest(TRFIDDtmParameterSchemaTransformer.ReadTRFIDActiveProtocolIdWithCheck(activeProtocolId), gFdtSystemTag, address);
            //Optional parameter, but without default -> must be explicit!
            var preamble = connectRequest.Attribute("preambleCount");
            // preambleCount is optional, and PreambleCount stays null when it is absent, so both
            // writers leave the attribute out again on output.
            if (preamble != null)
            {
                result.PreambleCount = ParseIntWithCheck(preamble);
            }
            //Optional parameter, but without default -> must be explicit!
            var primaryMaster = connectRequest.Attribute("primaryMaster");
            if (primaryMaster != null)
            {
                // Only the exact string '1' gives true; '0', 'true' or any other value gives
                // false. When the attribute is absent, PrimaryMaster is not set here.
                result.PrimaryMaster = primaryMaster.Value == @"1" ? true : false;
            }

            return result;
        }

        /// <summary>
        /// Method which creates a connect request from the passed xml document and returns it   
        /// </summary>
        /// <param name="rootElement">The root element of the connect request</param>
        /// <param name="fdt121SystemTag">The fdt system tag of the currently used device.</param>
        private ConnectRequest CreateConnectRequestFromBasicXml(XElement rootElement, string fdt121SystemTag)
        {
            //Throws an exception if the short address could not be found.
            int shortAddress = GetShortAddressWithCheck(rootElement);
            // The basic schema carries only a short address, so both tags are empty strings and
            // the mode is fixed to ShortAddress.
            TRFIDDeviceAddress address = new TRFIDDeviceAddress(shortAddress, "", "", TRFIDDeviceAddress.AddressingModeSelection.ShortAddress);

            // The protocol id is always the basic one here, which routes this request back to
            // CreateConnectRequestBasicXml when it is written out.
            TRFIDConnectRequest TRFIDConnectRequest = new TRFIDConnectRequest(TRFIDBasicInfo.ProtocolId, CreateGuidWithCheck(fdt121SystemTag), address);

            // GetShortAddressWithCheck searched every descendant for ShortAddress, and that
            // element need not lie inside ConnectRequest, so this separate lookup is what requires
            // a basic ConnectRequest element to exist.
            XElement connectRequest = rootElement.Descendants(NsTRFIDCommunication + "ConnectRequest").FirstOrDefault();

            if (connectRequest == null)
                throw new FdtXmlTransformationException("The expected element 'ConnectRequest' could not be found in the provided xml document.");


            //Optional parameter, but without default -> must be explicit!
            XAttribute preamble = connectRequest.Attribute("preambleCount");
            // Same optional handling as in the extended parser: no attribute keeps PreambleCount
            // null, and a present attribute must be a valid int.
            if (preamble != null)
            {
                TRFIDConnectRequest.PreambleCount = ParseIntWithCheck(preamble);
            }

            //Optional parameter, but without default -> must be explicit!
            XAttribute primaryMaster = connectRequest.Attribute("primaryMaster");
            if (primaryMaster != null)
            {
                // As in the extended parser, only '1' means true.
                TRFIDConnectRequest.PrimaryMaster = primaryMaster.Value == @"1" ? true : false;
            }

            return TRFIDConnectRequest;
        }
        
        /// <summary>
        /// The request must be a TRFIDConnectRequest. With the basic protocol id it is written in
        /// the basic schema; with any other id it is written into the extended template.
        /// </summary>
        public override string CreateConnectRequestXml(ConnectRequest request)
        {
            // CheckForNull runs before the cast. A non-null request of another ConnectRequest type
            // passes it and is rejected by the type check below.
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(request);

            TRFIDConnectRequest TRFIDConnectRequest = request as TRFIDConnectRequest;

            if (TRFIDConnectRequest == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");

            // For example, a request built by CreateConnectRequestFromBasicXml has the basic id
            // and goes to the basic writer, while one whose id came from an active protocol list
            // with a different id goes to the template.
            if (request.ProtocolId == TRFIDBasicInfo.ProtocolId)
                return CreateConnectRequestBasicXml(TRFIDConnectRequest);

            return CreateConnectRequestExtendedXml(TRFIDConnectRequest);
        }

        /// <summary>
        /// Creates a xml document from the passed connect request based on the inline TRFID communication schema.
        /// </summary>
        /// <param name="TRFIDConnectRequest">The TRFIDConnectRequest to transform.</param>
        private string CreateConnectRequestExtendedXml(TRFIDConnectRequest TRFIDConnectRequest)
        {
            // The template is parsed fresh on each call, so changes made here never leak into
            // later calls. The next line expects a ConnectRequest child in the extended namespace
            // directly under the template root.
            XElement connectRequestTemplate = ConnectRequestTemplate();
            XElement connectRequest = connectRequestTemplate.Element(NsTRFIDCommunicationExtended + "ConnectRequest");

            // SetAttributeValue overwrites an attribute of the same name already in the template
            // or adds a new one; a null value removes the attribute instead.
            connectRequest.SetAttributeValue("systemTag", TRFIDConnectRequest.DtmSystemTag);

            // When PreambleCount is null, the template's own preambleCount attribute, if it has
            // one, is left as it is.
            if(TRFIDConnectRequest.PreambleCount != null)
                connectRequest.SetAttributeValue("preambleCount", TRFIDConnectRequest.PreambleCount.Value.ToString());

            // Written as '1' or '0', the only values the extended parser treats specially. A null
            // value leaves the template's attribute untouched.
            if(TRFIDConnectRequest.PrimaryMaster != null)
                connectRequest.SetAttributeValue("primaryMaster", TRFIDConnectRequest.PrimaryMaster.Value ? @"1" : @"0");

            // Each mode maps to the same string the extended parser accepts, so a round trip keeps
            // the mode. A value outside these four sets nothing and keeps whatever the template
            // holds.
            switch (TRFIDConnectRequest.Address.AddressingMode)
            {
                case TRFIDDeviceAddress.AddressingModeSelection.ShortAddress:
                    connectRequest.SetAttributeValue("addressingMode", @"shortAddress");
                    break;
                case TRFIDDeviceAddress.AddressingModeSelection.ShortTag:
                    connectRequest.SetAttributeValue("addressingMode", @"shortTag");
                    break;
                case TRFIDDeviceAddress.AddressingModeSelection.LongTag:
                    connectRequest.SetAttributeValue("addressingMode", @"longTag");
                    break;
                case TRFIDDeviceAddress.AddressingModeSelection.LongAddress:
                    connectRequest.SetAttributeValue("addressingMode", @"longAddress");
                    break;
            }

            // Address values are written as they are. Because SetAttributeValue removes an
            // attribute when given null, a null tag drops that attribute from the output.
            connectRequest.SetAttributeValue("shortAddress", TRFIDConnectRequest.Address.ShortAddress);
            connectRequest.SetAttributeValue("longTag", TRFIDConnectRequest.Address.LongTag);
            connectRequest.SetAttributeValue("shortTag", TRFIDConnectRequest.Address.ShortTag);


            // The whole template root is returned, not just ConnectRequest, so the caller gets a
            // complete document.
            return connectRequestTemplate.ToString();
        }

        /// <summary>
        /// Creates a xml document from the passed connect request based on the basic communication schema.
        /// </summary>
        /// <param name="TRFIDConnectRequest">The TRFIDConnectRequest to transform.</param>
        private string CreateConnectRequestBasicXml(TRFIDConnectRequest TRFIDConnectRequest)
        {
            // The root declares the fdt prefix so that attributes and elements in the FDT 1.2.1
            // namespace serialize with that prefix instead of a generated one.
            var rootElement = new XElement(NsTRFIDCommunication + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));

            var connectRequest = new XElement(NsTRFIDCommunication + "ConnectRequest");
            // In compatibility mode, which the constructor turns on, the system tag is left out
            // entirely; it is written in the fdt namespace only once Fdt120Compatibility is
            // switched off.
            if (!Fdt120Compatibility)
                connectRequest.Add(new XAttribute(Fdt121Schema.NsFdt + "systemTag", TRFIDConnectRequest.DtmSystemTag));

            //optional attribut! Has to be added if not null
            if (TRFIDConnectRequest.PreambleCount != null)
                connectRequest.Add(new XAttribute("preambleCount", TRFIDConnectRequest.PreambleCount.Value.ToString()));

            //optional attribute
            if (TRFIDConnectRequest.PrimaryMaster != null)
                connectRequest.Add(new XAttribute("primaryMaster", TRFIDConnectRequest.PrimaryMaster.Value ? @"1" : @"0"));

            // The basic schema can express only a short address, so any other mode throws. For
            // example, a request in ShortTag mode fails with 'ShortTag' in the message, and
            // nothing is returned.
            if (TRFIDConnectRequest.Address.AddressingMode != TRFIDDeviceAddress.AddressingModeSelection.ShortAddress)
                throw new FdtXmlTransformationException(String.Format("Addressing mode is set to {0}, but with TRFID BASIC only shortAddress is supported.", TRFIDConnectRequest.Address.AddressingMode));

            //The FDT 1.2 Schema interpretes the attribute as a normal fdt:tag attribute...
            connectRequest.Add(new XAttribute(Fdt121Schema.NsFdt + "tag", TRFIDConnectRequest.Address.ShortTag));
            
            // The address is a child element rather than an attribute, which is the shape
            // GetShortAddressWithCheck reads back.
            var address = new XElement(NsTRFIDCommunication + "ShortAddress");
            address.Add(new XAttribute("shortAddress", TRFIDConnectRequest.Address.ShortAddress.ToString()));
            connectRequest.Add(address);

            rootElement.Add(connectRequest);



            // Returns the whole tree starting at the FDT root as one string.
            return rootElement.ToString();
        }

        public override ConnectResponse CreateConnectResponseFromXml(string xmlDocument)
        {
            // The ConnectResponse is taken from anywhere under the root; the first one in document
            // order is used.
            XElement connectResponse = GetConnectResponseFromXml(CreateXElementWithCheck(xmlDocument));

            // The reference must be an unprefixed communicationReference attribute on
            // ConnectResponse itself.
            Guid communictionReference = GetCommunicationReferenceWithCheck(connectResponse);
            // Unlike in the connect request, preambleCount is mandatory here, and a missing or
            // non-numeric value throws.
            int preamble = ParseIntWithCheck(GetAttributeWithCheck(connectResponse, "preambleCount"));
            // primaryMaster is also mandatory; only '1' gives true.
            bool primaryMaster = GetAttributeWithCheck(connectResponse, "primaryMaster").Value == @"1" ? true : false;

            // Stays 0 when there is no ShortAddress element. Only a direct child of
            // ConnectResponse is looked at, unlike the descendant search used for connect
            // requests.
            int shortAddress = 0;

            XElement shortAddressElement = connectResponse.Element(NsTRFIDCommunication + "ShortAddress");
            if (shortAddressElement != null)
            {
                try
                {
                    // Any failure, whether a missing attribute, a non-number, or a value such as
                    // '99999999999' that overflows int, ends up with the single message below.
                    shortAddress = int.Parse(GetAttributeWithCheck(shortAddressElement, "shortAddress").Value);
                }
                catch
                {
                    throw new FdtXmlTransformationException("Invalid ShortAddress.");
                }
            }
            



            // The response address always uses ShortAddress mode with empty tags, whatever
            // addressing the request used.
            var TRFIDConnectResponse = new TRFIDConnectResponse(communictionReference, preamble, primaryMaster, new TRFIDDeviceAddress(shortAddress, "", "", TRFIDDeviceAddress.AddressingModeSelection.ShortAddress));


            return TRFIDConnectResponse;
        }
        
        /// <summary>
        /// Writes the same shape CreateConnectResponseFromXml reads: mandatory preambleCount,
        /// primaryMaster and communicationReference on ConnectResponse, plus a direct ShortAddress
        /// child.
        /// </summary>
        public override string CreateConnectResponseXml(ConnectResponse response)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(response);

            TRFIDConnectResponse TRFIDConnectResponse = response as TRFIDConnectResponse;

            if (TRFIDConnectResponse == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");

            var rootElement = new XElement(NsTRFIDCommunication + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));

            var connectResponse = new XElement(NsTRFIDCommunication + "ConnectResponse");
            // A null ShortTag is written as an empty fdt:tag, so the attribute is always present.
            connectResponse.Add(new XAttribute(Fdt121Schema.NsFdt + "tag", TRFIDConnectResponse.Address.ShortTag ?? ""));
            // Written unconditionally because the parser above requires preambleCount.
            connectResponse.Add(new XAttribute("preambleCount", TRFIDConnectResponse.PreambleCount));
            // primaryMaster is encoded as '1' or '0', matching the '1' test in the parser.
            connectResponse.Add(new XAttribute("primaryMaster", TRFIDConnectResponse.PrimaryMaster ? @"1" : @"0"));
           
            connectResponse.Add(new XAttribute("communicationReference", TRFIDConnectResponse.CommunicationReference));
            // ShortAddress is placed as a direct child of ConnectResponse, which is the only place
            // CreateConnectResponseFromXml looks for it.
            var address = new XElement(NsTRFIDCommunication + "ShortAddress");
            address.Add(new XAttribute("shortAddress", TRFIDConnectResponse.Address.ShortAddress.ToString()));
            connectResponse.Add(address);

            rootElement.Add(connectResponse);
            
            return rootElement.ToString();
        }

        public override DisconnectRequest CreateDisconnectRequestFromXml(string xmlDocument)
        {
            bool isAbort;
            // The helper falls back to an Abort element when no DisconnectRequest exists and
            // reports which one it found; either element must carry a communicationReference that
            // parses as a Guid.
            TRFIDDisconnectRequest TRFIDDisconnectRequest = new TRFIDDisconnectRequest(GetCommunicationReferenceWithCheck(GetDisconnectRequestOrAbortFromXml(CreateXElementWithCheck(xmlDocument), out isAbort)));
            // An Abort document becomes a disconnect request that also aborts pending
            // transactions; a plain DisconnectRequest leaves the flag false.
            TRFIDDisconnectRequest.AbortPendingTransactions = isAbort;
            return TRFIDDisconnectRequest;
        }
        
        public override string CreateDisconnectRequestXml(DisconnectRequest request)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(request);

            TRFIDDisconnectRequest TRFIDDisconnectRequest = request as TRFIDDisconnectRequest;

            if (TRFIDDisconnectRequest == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");

            // No fdt prefix is declared, because nothing in a disconnect request uses the FDT
            // namespace.
            var rootElement = new XElement(NsTRFIDCommunication + "FDT");
            var disconnectRequest = new XElement(NsTRFIDCommunication + "DisconnectRequest");
            // The reference is written in Guid string form, which
            // GetCommunicationReferenceWithCheck parses back.
            disconnectRequest.Add(new XAttribute("communicationReference", TRFIDDisconnectRequest.CommunicationReference.ToString()));

            rootElement.Add(disconnectRequest);

            return rootElement.ToString();
        }
        
        public override DisconnectResponse CreateDisconnectResponseFromXml(string xmlDocument)
        {
            // Only the communicationReference is taken from the response; any other content is
            // ignored.
            return new TRFIDDisconnectResponse(GetCommunicationReferenceWithCheck(GetDisconnectResponseFromXml(CreateXElementWithCheck(xmlDocument))));
        }

        public override DisconnectResponse CreateDisconnectResponseForAbort(Guid communicationReference)
        {
            // Needs no XML: the abort path answers with a disconnect response for the same
            // reference.
            return new TRFIDDisconnectResponse(communicationReference);
        }

        public override string CreateDisconnectResponseXml(DisconnectResponse response)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(response);

            TRFIDDisconnectResponse TRFIDDisconnectResponse = response as TRFIDDisconnectResponse;

            if (TRFIDDisconnectResponse == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");

            // Same shape as the disconnect request: a namespaced root with one child that carries
            // only the reference.
            var rootElement = new XElement(NsTRFIDCommunication + "FDT");
            var disconnectResponse = new XElement(NsTRFIDCommunication + "DisconnectResponse");
            disconnectResponse.Add(new XAttribute("communicationReference", TRFIDDisconnectResponse.CommunicationReference));

            rootElement.Add(disconnectResponse);

            return rootElement.ToString();
        }
        
        /// <summary>
        /// Builds a transaction request from a DataExchangeRequest found anywhere under the root.
        /// The reference is checked, though the returned request does not hold it.
        /// </summary>
        public override TransactionRequest CreateTransactionRequestFromXml(string xmlDocument)
        {
            XElement fdt = CreateXElementWithCheck(xmlDocument);
            XElement dataExchangeRequest = GetDataExchangeRequestFromXml(fdt);

            Guid communicationReference = GetCommunicationReferenceWithCheck(dataExchangeRequest);
            // commandNumber is mandatory and must fit a byte; for example '300' throws as an
            // overflow.
            byte commandNumber = ParseByteWithCheck(GetAttributeWithCheck(dataExchangeRequest, "commandNumber"));
            // CommunicationData is searched under the whole document in the fdt namespace, not
            // only under DataExchangeRequest, and may be absent.
            XElement communicationData = GetCommunicationDataFromXml(fdt);

            TRFIDTransactionRequest TRFIDTransactionRequest;

            // There are three outcomes. No element gives a request without data, traced as
            // verbose. An empty byteArray gives one without data, traced as a warning. Any other
            // value is converted to bytes.
            if (communicationData == null)
            {
                //No communication data element -> somthing is wrong with the message./

                //It may be possible, however, that there1's really no data in it,
                //so no trace error, but warning!
                TraceEvent(TraceEventType.Verbose, "The Transaction request (" + communicationReference + ") contains no communication data.");
                TRFIDTransactionRequest = new TRFIDTransactionRequest(commandNumber);
            }
            else
            {
                // Once the element exists, byteArray is mandatory, and a missing attribute throws
                // instead of giving an empty request.
                string byteString = GetAttributeWithCheck(communicationData, "byteArray").Value;
                if (byteString == string.Empty)
                {
                    //element exists, but byte string is empty...

                    //It may be possible, however, that there1's really no data in it,
                    //so no trace error, but warning!
                    TraceEvent(TraceEventType.Warning, "The Transaction request (" + communicationReference + ") contains an attribute 'byteArray'. However, the value of this attribute is an empty string.");
                    TRFIDTransactionRequest = new TRFIDTransactionRequest(commandNumber);
                }
                else
                {
                    TRFIDTransactionRequest = new TRFIDTransactionRequest(commandNumber);

                    if (!string.IsNullOrEmpty(byteString))
                    {
                        // The inherited conversion helper does the decoding, and any error it
                        // raises is not caught here. CommunicationData is set only on this path
                        // and stays unset in both no-data cases.
                        byte[] communctionData = ConvertBinhexStringToArrayOfBytes(byteString);
                        TRFIDTransactionRequest.CommunicationData = communctionData;
                    }
                }
            }
            return TRFIDTransactionRequest;
        }
        
        /// <summary>
        /// The communication reference comes from the caller, not from the request object, so one
        /// request object can be written for different connections.
        /// </summary>
        public override string CreateTransactionRequestXml(TransactionRequest request, Guid communicationReference)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(request);

            TRFIDTransactionRequest TRFIDTransactionRequest = request as TRFIDTransactionRequest;

            if (TRFIDTransactionRequest == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");

            var fdt = new XElement(NsTRFIDCommunication + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            var dataExchangeRequest = new XElement(NsTRFIDCommunication + "DataExchangeRequest");
            dataExchangeRequest.Add(new XAttribute("communicationReference", communicationReference));
            string byteString = "";
            // commandNumber is always written, so CreateTransactionRequestFromXml's mandatory
            // check passes for any request this method produces.
            dataExchangeRequest.Add(new XAttribute("commandNumber", TRFIDTransactionRequest.CommandNumber));

            //Command does not need a communication data string as parameter
            if (TRFIDTransactionRequest.CommunicationData == null)
            {
                // A null data array is allowed and leads to a request with no CommunicationData
                // element.
                TraceEvent(TraceEventType.Verbose, "The Transaction request contains no communication data.");
            }
            else
            {
                // byteString starts empty, so when the conversion also yields an empty string, no
                // CommunicationData element is added.
                byteString += ConvertArrayOfBytesToBinHexString(TRFIDTransactionRequest.CommunicationData);
            }

            //byteString may be empty for commands which do not to have input data
            if (byteString != string.Empty)
            {
                // The element is created in the fdt namespace, which is where
                // GetCommunicationDataFromXml looks for it, so a written request reads back with
                // its data.
                var communicationData = new XElement(Fdt121Schema.NsFdt + "CommunicationData");
                communicationData.Add(new XAttribute("byteArray", byteString));
                dataExchangeRequest.Add(communicationData);
            }

            fdt.Add(dataExchangeRequest);

            return fdt.ToString();
        }
        
        public override TransactionResponse CreateEmptyTransactionResponse(TransactionRequest transactionRequest)
        {
            // The request argument is ignored; every call returns a new response built with the
            // parameterless constructor.
            return new TRFIDTransactionResponse();
        }

        public override TransactionResponse CreateTransactionResponseFromXml(string xmlDocument)
        {
            // Parses a DataExchangeResponse found anywhere under the root. commandNumber and
            // numberOfMessages are mandatory bytes, and deviceStatus under Status is a mandatory
            // int.
            XElement rootElement = CreateXElementWithCheck(xmlDocument);
            XElement dataExchangeResponse = GetDataExchangeResponseFromXml(rootElement);

            Guid communicationReference = GetCommunicationReferenceWithCheck(dataExchangeResponse);

            //This attribute ist mandatory by BR...
            bool burstFrame = false;
            // burstFrame is optional on read: an absent attribute, or any value other than '1',
            // means false.
            var burstAttribute = dataExchangeResponse.Attribute("burstFrame");
            if (burstAttribute != null)
            {
                if (burstAttribute.Value == "1")
                    burstFrame = true;
            }

            //New for TRFID!
            byte commandNumber = ParseByteWithCheck(GetAttributeWithCheck(dataExchangeResponse, "commandNumber"));

            //Parameter 'numberOfMessages' is in the FDT1.2 schema and is handeled as an global fdt:numberOfMessages attribute.
            byte numberOfMessages = ParseByteWithCheck(GetAttributeWithCheck(dataExchangeResponse, "numberOfMessages"));

            // As in the request parser, CommunicationData is looked up across the whole document
            // in the fdt namespace.
            XElement communicationDataElement = GetCommunicationDataFromXml(rootElement);
            byte[] communicationData = null;
            if (communicationDataElement != null)
            {
                // If the element exists, byteArray must be present; an empty value leaves
                // communicationData null rather than an empty array.
                string byteString = GetAttributeWithCheck(communicationDataElement, "byteArray").Value;

                //If the byte string is not empty -> transformation
                if (byteString != string.Empty)
                    communicationData = ConvertBinhexStringToArrayOfBytes(byteString);
            }

            // Status must be a descendant of DataExchangeResponse, and its deviceStatus must parse
            // as an int, or the call throws.
            XElement statusElement = GetStatusFromXml(dataExchangeResponse);
            var status = new TRFIDStatus(ParseIntWithCheck(GetAttributeWithCheck(statusElement, "deviceStatus")));
            // CommunicationStatus and CommandResponse are each optional, but at least one of them
            // must be present. When both are present, both values are stored in the status.
            XElement communicationStatus = GetCommunicationStatusFromXml(dataExchangeResponse);
            XElement commandResponse = GetCommandResponseFromXml(dataExchangeResponse);

            int commandStatus = 0;

            if ((communicationStatus == null) && (commandResponse == null))
                throw new FdtXmlTransformationException("There is no status provided. It is expected that either the element 'CommunicationStatus' or 'CommandResponse' is present");

            // Each present status element needs an integer value attribute; a missing or
            // non-numeric value throws.
            if (communicationStatus != null)
            {
                var attri = GetAttributeWithCheck(communicationStatus, "value");
                status.CommunicationStatus = ParseIntWithCheck(attri);

            }

            if (commandResponse != null)
            {
                var attri = GetAttributeWithCheck(commandResponse, "value");
                status.CommandStatus = ParseIntWithCheck(attri);
            }

            // The data is attached through the object initializer after construction, so it stays
            // null when no element or an empty byteArray was found.
            return new TRFIDTransactionResponse(communicationReference, commandNumber, burstFrame, status, (byte)status.DeviceStatus, numberOfMessages, commandStatus) { CommunicationData = communicationData };
        }

        /// <summary>
        /// Writes the response shape the parser reads: reference, optional burstFrame,
        /// commandNumber, numberOfMessages, optional CommunicationData, then Status.
        /// </summary>
        public override string CreateTransactionResponseXml(TransactionResponse response)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(response);

            TRFIDTransactionResponse TRFIDTransactionResponse = response as TRFIDTransactionResponse;

            if (TRFIDTransactionResponse == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");

            var rootElement = new XElement(NsTRFIDCommunication + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            var dataExchangeResponse = new XElement(NsTRFIDCommunication + "DataExchangeResponse");
            dataExchangeResponse.Add(new XAttribute("communicationReference", TRFIDTransactionResponse.CommunicationReference));
            // burstFrame is written only when compatibility mode is off and the response is a
            // burst frame. In compatibility mode, a burst response has no attribute and
            // GetTypeOfTransactionResponse classifies it as a plain TransactionResponse.
            if (!this.Fdt120Compatibility && TRFIDTransactionResponse.BurstFrame)
                dataExchangeResponse.Add(new XAttribute("burstFrame", @"1"));

            //Status
            var statusElement = new XElement(NsTRFIDCommunication + "Status");
            // deviceStatus is always written, which satisfies the parser's mandatory check.
            statusElement.Add(new XAttribute("deviceStatus", TRFIDTransactionResponse.Status.DeviceStatus.ToString()));

            //Communication Status
            if (TRFIDTransactionResponse.Status.CommunicationStatus != null)
            {
                // When both statuses are set, only CommunicationStatus is written, because it is
                // tested first.
                var communicationStatus = new XElement(NsTRFIDCommunication + "CommunicationStatus");
                communicationStatus.Add(new XAttribute("value", TRFIDTransactionResponse.Status.CommunicationStatus));
                statusElement.Add(communicationStatus);
            }
            else if (TRFIDTransactionResponse.Status.CommandStatus != null) //Command Status
            {
                var commandStatus = new XElement(NsTRFIDCommunication + "CommandResponse");
                commandStatus.Add(new XAttribute("value", TRFIDTransactionResponse.Status.CommandStatus));
                statusElement.Add(commandStatus);
            }
            else
            {
                // With neither status set, the method throws before anything is returned,
                // mirroring the parser's demand for at least one of the two.
                throw new FdtXmlTransformationException("The TRFIDTransactionResponse contains no CommandStatus and no CommunicationStatus");
            }
            //-------------------------------------------------------------------------------------------------------------


            string byteString = "";

            // Both attributes are always written because the parser requires both.
            dataExchangeResponse.Add(new XAttribute("commandNumber", TRFIDTransactionResponse.CommandNumber));
            dataExchangeResponse.Add(new XAttribute("numberOfMessages", TRFIDTransactionResponse.NumberOfMessages));

            // A null data array leaves byteString empty, and no CommunicationData element is then
            // written.
            if (TRFIDTransactionResponse.CommunicationData != null)
                byteString += ConvertArrayOfBytesToBinHexString(TRFIDTransactionResponse.CommunicationData);

            // The element is created in the fdt namespace, where GetCommunicationDataFromXml
            // searches for it.
            if (!String.IsNullOrEmpty(byteString))
            {
                var communicationData = new XElement(Fdt121Schema.NsFdt + "CommunicationData");
                communicationData.Add(new XAttribute("byteArray", byteString));
                dataExchangeResponse.Add(communicationData);
            }

            // Status is appended after CommunicationData, so the data element comes first in the
            // output.
            dataExchangeResponse.Add(statusElement);

            rootElement.Add(dataExchangeResponse);

            return rootElement.ToString();
        }

        public override TypeOfTransactionResponse GetTypeOfTransactionResponse(string xmlDocument)
        {
            XElement root = CreateXElementWithCheck(xmlDocument);

            //BasicCommunication documents do not have burstModeDetected attributes, so recognition is more difficult

            if (GetErrorInformationFromXmlWithoutCheck(root) != null)
                return TypeOfTransactionResponse.ErrorInformation;

            // The checks run in a fixed order: error information first, then DataExchangeResponse,
            // then UnsubscribeResponse. A document containing an error element is reported as
            // ErrorInformation even if it also holds a response.
            XElement element = root.Descendants(NsTRFIDCommunication + "DataExchangeResponse").FirstOrDefault();

            if (element != null)
            {
                // Only the presence of burstFrame is tested, not its value; any present burstFrame
                // counts as burst data here.
                if (element.Attribute("burstFrame") == null)
                    return TypeOfTransactionResponse.TransactionResponse;

                return TypeOfTransactionResponse.TransactionResponseOfBurstData;
            }

            // A SubscribeResponse document matches none of the checks and ends in the exception
            // below.
            if (root.Descendants(NsTRFIDCommunication + "UnsubscribeResponse").FirstOrDefault() != null)
                return TypeOfTransactionResponse.UnsubscribeResponse;

            throw new FdtXmlTransformationException("Unknown type of transaction response xml document provided!");
        }

        public override TypeOfTransactionRequest GetTypeOfTransactionRequest(string xmlDocument)
        {
            XElement element = CreateXElementWithCheck(xmlDocument);

            // Any document without a DataExchangeRequest is classified as a subscribe request,
            // without looking for a SubscribeRequest element.
            if (element.Descendants(NsTRFIDCommunication + "DataExchangeRequest").FirstOrDefault() == null)
                return TypeOfTransactionRequest.SubscribeRequest;

            // A document with a DataExchangeRequest is a transaction request unless it also
            // contains a SubscribeRequest, in which case the exception below is thrown.
            if (element.Descendants(NsTRFIDCommunication + "SubscribeRequest").FirstOrDefault() == null)
                return TypeOfTransactionRequest.TransactionRequest;

            throw new FdtXmlTransformationException("Unknown type of transaction request xml document provided!");
        }

        public override string CreateSubscribeRequestXml(SubscribeRequest subscriptionRequest)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(subscriptionRequest);

            // In compatibility mode the XML is still produced; the only effect is this warning.
            if (Fdt120Compatibility)
                TraceEvent(TraceEventType.Warning, "TRFID subscribe request Xml is not compatible with FDT 1.2.");


            TRFIDSubscribeRequest TRFIDSubscribeRequest = subscriptionRequest as TRFIDSubscribeRequest;

            if (TRFIDSubscribeRequest == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");


            // No fdt prefix is declared, because the element carries only the unprefixed
            // reference.
            var rootElement = new XElement(NsTRFIDCommunication + "FDT");
            var unsubscribeRequest = new XElement(NsTRFIDCommunication + "SubscribeRequest");
            unsubscribeRequest.Add(new XAttribute("communicationReference", TRFIDSubscribeRequest.CommunicationReference));

            rootElement.Add(unsubscribeRequest);

            return rootElement.ToString();
        }

        public override SubscribeRequest CreateSubscribeRequestFromXml(string xmlDocument)
        {
            // Only the communicationReference of the first SubscribeRequest in the document is
            // used.
            return new TRFIDSubscribeRequest(GetCommunicationReferenceWithCheck(GetSubscribeRequestFromXml(CreateXElementWithCheck(xmlDocument))));
        }

        public override string CreateSubscribeResponseXml(SubscribeResponse subscribeResponse)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(subscribeResponse);

            // As with the subscribe request, compatibility mode only adds a warning.
            if (Fdt120Compatibility)
                TraceEvent(TraceEventType.Warning, "TRFID subscribe response Xml is not compatible with FDT 1.2.");

            TRFIDSubscribeResponse TRFIDSubscribeResponse = subscribeResponse as TRFIDSubscribeResponse;

            if (TRFIDSubscribeResponse == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");

            var rootElement = new XElement(NsTRFIDCommunication + "FDT");
            var subscribeResponseElement = new XElement(NsTRFIDCommunication + "SubscribeResponse");
            subscribeResponseElement.Add(new XAttribute("communicationReference", TRFIDSubscribeResponse.CommunicationReference));
            // burstModeDetected is encoded as '1' or '0', matching the '1' test in
            // CreateSubscribeResponseFromXml.
            subscribeResponseElement.Add(new XAttribute("burstModeDetected", TRFIDSubscribeResponse.BurstModeDetected ? @"1" : @"0"));

            rootElement.Add(subscribeResponseElement);

            return rootElement.ToString();
        }

        public override SubscribeResponse CreateSubscribeResponseFromXml(string xmlDocument)
        {
            XElement root = CreateXElementWithCheck(xmlDocument);
            // Defaults to false, so an absent burstModeDetected, or any value other than '1',
            // gives a response without burst mode.
            bool burstMode = false;

            XElement subscribeResponse = GetSubscribeResponseFromXml(root);

            // A missing or malformed reference throws before burstModeDetected is read.
            Guid communicationReference = GetCommunicationReferenceWithCheck(subscribeResponse);

            //This attribute ist mandatory by BR...
            var burstAttribute = subscribeResponse.Attribute("burstModeDetected");
            if (burstAttribute != null)
            {
                if (burstAttribute.Value == "1")
                    burstMode = true;
            }

            return new TRFIDSubscribeResponse(communicationReference, burstMode);
        }

        public override string CreateUnsubscribeRequestXml(UnsubscribeRequest unsubscriptionRequest)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(unsubscriptionRequest);

            // Compatibility mode only traces here; the XML is produced either way.
            if (Fdt120Compatibility)
                TraceEvent(TraceEventType.Warning, "TRFID subscribe request Xml is not compatible with FDT 1.2.");

            TRFIDUnsubscribeRequest TRFIDUnsubscribeRequest = unsubscriptionRequest as TRFIDUnsubscribeRequest;

            if (TRFIDUnsubscribeRequest == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");


            var rootElement = new XElement(NsTRFIDCommunication + "FDT");
            var unsubscribeRequest = new XElement(NsTRFIDCommunication + "UnsubscribeRequest");
            unsubscribeRequest.Add(new XAttribute("communicationReference", TRFIDUnsubscribeRequest.CommunicationReference));

            rootElement.Add(unsubscribeRequest);

            return rootElement.ToString();
        }

        public override UnsubscribeRequest CreateUnsubscribeRequestFromXml(string xmlDocument)
        {
            // Only the reference of the first UnsubscribeRequest is used.
            return new TRFIDUnsubscribeRequest(GetCommunicationReferenceWithCheck(GetUnsubscribeRequestFromXml(CreateXElementWithCheck(xmlDocument))));
        }

        public override string CreateUnsubscribeResponseXml(UnsubscribeResponse unsubscribeResponse)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(unsubscribeResponse);

            // Compatibility mode only traces a warning; the document is built regardless.
            if (Fdt120Compatibility)
                TraceEvent(TraceEventType.Warning, "TRFID unsubscribe response Xml is not compatible with FDT 1.2.");

            TRFIDUnsubscribeResponse TRFIDUnsubscribeResponse = unsubscribeResponse as TRFIDUnsubscribeResponse;

            if (TRFIDUnsubscribeResponse == null)
                throw new FdtXmlTransformationException("The provided object is not of expected type");

            var rootElement = new XElement(NsTRFIDCommunication + "FDT");
            var unsubscribeResponseElement = new XElement(NsTRFIDCommunication + "UnsubscribeResponse");
            unsubscribeResponseElement.Add(new XAttribute("communicationReference", TRFIDUnsubscribeResponse.CommunicationReference));

            rootElement.Add(unsubscribeResponseElement);

            return rootElement.ToString();
        }

        public override UnsubscribeResponse CreateUnsubscribeResponseFromXml(string xmlDocument)
        {
            // Only the reference of the first UnsubscribeResponse is used.
            return new TRFIDUnsubscribeResponse(GetCommunicationReferenceWithCheck(GetUnsubscribeResponseFromXml(CreateXElementWithCheck(xmlDocument))));
        }

        public override string CreateAbortXml(Guid communicationReference)
        {
            // The Abort element carries only the reference, and no fdt prefix is declared. The
            // parser accepts Abort in any namespace.
            var rootElement = new XElement(NsTRFIDCommunication + "FDT");
            var abort = new XElement(NsTRFIDCommunication + "Abort");
            abort.Add(new XAttribute("communicationReference", communicationReference));

            rootElement.Add(abort);

            return rootElement.ToString();
        }

        public override AbortMessage CreateAbortFromXml(string xmlDocument)
        {
            try 
            {
                // The abort cause is not read from the XML. Every message gets the same fixed
                // detail, naming this transformer's runtime type, since base.GetType() still
                // returns the runtime type.
                return new TRFIDAbortMessage(GetCommunicationReferenceFromAbortXml(CreateXElementWithCheck(xmlDocument)), new FdtList<AbortDetails>(new AbortDetails("Unknown cause of abort due to mixed topology", base.GetType().Name)));
            }
            catch (Exception e)
            {
                // The raw document is traced before the error so the failing input shows up in the
                // log. Every exception, including a parse failure from CreateXElementWithCheck, is
                // reported with the same message and kept as the inner exception.
                TraceEvent(TraceEventType.Verbose, xmlDocument);
                TraceEvent(TraceEventType.Error, "An xml document was passed for Abort which does not contain a communication reference!\nThis is valid according to FDT 1.2 schema but does not work in practice.\nThe Addendum for TRFID makes thew usage of the communicationReference attribute for an Abort mandatory!");
                throw new FdtXmlTransformationException("An xml document was passed for Abort which does not contain a communication reference!\nThis is valid according to FDT 1.2 schema but does not work in practice.\nThe Addendum for TRFID makes thew usage of the communicationReference attribute for an Abort mandatory!", e);
            }
        }

        public override string CreateCommunicationErrorXml(CommunicationError error)
        {
            FdtSchemaTransformer<FdtCommunicationSchemaTransformer>.CheckForNull(error);

            // The root declares the fdt prefix because the error element itself lives in the FDT
            // 1.2.1 namespace.
            var rootElement = new XElement(NsTRFIDCommunication + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            var error121Element = new XElement(Fdt121Schema.NsFdt + "CommunicationError");
            // The enum member name is turned into lower camel case; for example,
            // InvalidFrameReceived becomes 'invalidFrameReceived'. The parser reverses this with a
            // case-insensitive Enum.Parse.
            string errorName = Enum.GetName(error.Error.GetType(), error.Error);
            string errorName2 = String.Format("{0}{1}", errorName.Substring(0, 1).ToLowerInvariant(), errorName.Substring(1));
            error121Element.Add(new XAttribute("communicationError", errorName2));
            // tag has no namespace here, matching the unprefixed lookup in
            // CreateCommunicationErrorFromXml.
            error121Element.Add(new XAttribute("tag", error.DtmSystemGuiLabel));
            // errorCode and descriptor are optional and are written only when set.
            if (error.ErrorCode != null)
                error121Element.Add(new XAttribute("errorCode", error.ErrorCode));
            if (error.ErrorDescriptor != null)
                error121Element.Add(new XAttribute("descriptor", error.ErrorDescriptor));

            rootElement.Add(error121Element);
            return rootElement.ToString();
        }

        public override CommunicationError CreateCommunicationErrorFromXml(string errorXml)
        {
            // The inherited helper finds the error element, and all attributes below are read from
            // that element.
            var rootElement = GetErrorInformationFromXmlWithCheck(CreateXElementWithCheck(errorXml));

            string tag = GetAttributeWithCheck(rootElement, "tag").Value;
            // An empty tag is replaced with a placeholder and traced, while a missing tag throws.
            if (tag == String.Empty)
            {
                TraceEvent(TraceEventType.Warning, "The tag is an empty string.");
                tag = "not available";
            }

            // InvalidFrameReceived is the fallback when the text names no enum member. Because
            // ignoreCase is true, a value such as 'INVALIDFRAMERECEIVED' still parses, while
            // 'nonsense' only traces a warning.
            CommunicationErrors error = CommunicationErrors.InvalidFrameReceived;
            XAttribute i = GetAttributeWithCheck(rootElement, "communicationError");
            try
            {
                error = (CommunicationErrors)Enum.Parse(error.GetType(), i.Value, true);
            }
            catch
            {
                TraceEvent(TraceEventType.Warning, "The communicationError attribute is not valid.");
            }

            var failure = new CommunicationError(error, tag);

            // An empty errorCode is traced and not stored, so a round trip through the writer
            // turns an empty code into null.
            var errorCode = rootElement.Attribute("errorCode");
            if (errorCode != null)
            {
                if (errorCode.Value == string.Empty)
                    TraceEvent(TraceEventType.Warning, "The errorCode is an empty string.");
                else
                    failure.ErrorCode = errorCode.Value;
            }
            else
                TraceEvent(TraceEventType.Verbose, "The errorCode is not provided.");

            // The descriptor follows the same rules: an empty value is traced and dropped, and an
            // absent one is traced at verbose level.
            var errorDescriptor = rootElement.Attribute("descriptor");
            if (errorDescriptor != null)
            {
                if (errorDescriptor.Value == string.Empty)
                    TraceEvent(TraceEventType.Warning, "The descriptor is an empty string.");
                else
                    failure.ErrorDescriptor = errorDescriptor.Value;
            }
            else
                TraceEvent(TraceEventType.Verbose, "The descriptor is not provided.");

            return failure;
        }

        public override AbortMessage CreateOnAbortMessage(string communicationReference)
        {
            try
            {
                // Builds an abort message straight from a reference string with the same fixed
                // detail as CreateAbortFromXml. Each Guid constructor failure is wrapped with its
                // own message, and other exceptions pass through unchanged.
                return new TRFIDAbortMessage(new System.Guid(communicationReference), new FdtList<AbortDetails>(new AbortDetails("Unknown cause of abort due to mixed topology", base.GetType().Name)));
            }
            catch(ArgumentNullException argNull) 
            {
                throw new FdtXmlTransformationException("The provided string is invalid (null)", argNull);
            }
            catch (FormatException format)
            {
                throw new FdtXmlTransformationException("The provided string is of invalid format)", format);
            }
            catch (OverflowException ov)
            {
                throw new FdtXmlTransformationException("The provided string is invalid)", ov);
            }
        }

        public override string CreateCommunicationErrorXmlForResponses(string systemGuiLabel)
        {
            // Error document for responses that carry no reference: the error kind is always
            // unknownError, and only the GUI label is set.
            var rootElement = new XElement(NsTRFIDCommunication + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            var error121Element = new XElement(Fdt121Schema.NsFdt + "CommunicationError");
            error121Element.Add(new XAttribute("communicationError", "unknownError"));
            error121Element.Add(new XAttribute("tag", systemGuiLabel));

            rootElement.Add(error121Element);
            return rootElement.ToString();
        }

        public override string CreateCommunicationErrorXmlForSubscribeResponse(Guid communicationReference)
        {
            // The error is an fdt:communicationError attribute on the SubscribeResponse itself.
            // burstModeDetected is always '0', and the unprefixed communicationReference stays
            // readable by GetCommunicationReferenceWithCheck.
            var rootElement = new XElement(NsTRFIDCommunication + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            var unsubscribeResponseElement = new XElement(NsTRFIDCommunication + "SubscribeResponse");
            unsubscribeResponseElement.Add(new XAttribute("communicationReference", communicationReference));
            unsubscribeResponseElement.Add(new XAttribute("burstModeDetected", @"0"));
            unsubscribeResponseElement.Add(new XAttribute(Fdt121Schema.NsFdt + "communicationError", "unknownError"));
            rootElement.Add(unsubscribeResponseElement);
            return rootElement.ToString();
        }

        public override string CreateCommunicationErrorXmlForUnsubscribeResponse(Guid communicationReference)
        {
            // Same shape as the subscribe error document but without burstModeDetected; the
            // reference and an unknownError attribute sit on UnsubscribeResponse.
            var rootElement = new XElement(NsTRFIDCommunication + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));            
            var unsubscribeResponseElement = new XElement(NsTRFIDCommunication + "UnsubscribeResponse");
            unsubscribeResponseElement.Add(new XAttribute("communicationReference", communicationReference));
            unsubscribeResponseElement.Add(new XAttribute(Fdt121Schema.NsFdt + "communicationError", "unknownError"));

            rootElement.Add(unsubscribeResponseElement);
            return rootElement.ToString();
        }

        /// <summary>
        /// Every parser starts here. Empty input throws before anything is traced; otherwise the
        /// raw text is traced at verbose level, and any parse exception is wrapped, so callers only
        /// ever see FdtXmlTransformationException.
        /// </summary>
        private XElement CreateXElementWithCheck(string xmlDocument)
        {
            if (String.IsNullOrEmpty(xmlDocument))
                throw new FdtXmlTransformationException("XmlDocument is invalid.");

            XElement xml = null;

            try
            {
                TraceEvent(TraceEventType.Verbose, xmlDocument);
                // Only the root element is kept, so the declaration and any comments outside it
                // are dropped.
                xml = XDocument.Parse(xmlDocument).Root;
            }
            catch (Exception e)
            {
                throw new FdtXmlTransformationException("The provided xml document could not be parsed.", e);
            }

            return xml;
        }

        private static XElement GetSlaveAddressFromXml(XElement xml)
        {
            // Takes the first ShortAddress anywhere in the document in document order, not only
            // one inside ConnectRequest.
            var element = xml.Descendants(NsTRFIDCommunication + "ShortAddress").FirstOrDefault();

            if (element == null)
                throw new FdtXmlTransformationException("The expected element 'ShortAddress' could not be found in the provided xml document.");

            return element;
        }

        private static XElement GetDisconnectRequestOrAbortFromXml(XElement xml, out bool isAbort)
        {
            // isAbort starts false and becomes true only on the fallback path; if neither element
            // exists the method throws, and the out value is not used.
            isAbort = false;
            XElement disconnectRequest = xml.Descendants(NsTRFIDCommunication + "DisconnectRequest").FirstOrDefault();

            if (disconnectRequest == null)
            {
                disconnectRequest = xml.Descendants(NsTRFIDCommunication + "Abort").FirstOrDefault();
                isAbort = true;
                if (disconnectRequest == null)
                    throw new FdtXmlTransformationException("The expected element 'DisconnectRequest' or 'Abort' could not be found in the provided xml document.");
            }

            return disconnectRequest;
        }

        /// <summary>
        /// Like the other Get...FromXml helpers below that throw, this returns the first matching
        /// element from anywhere under the given element in document order, and throws when there
        /// is none.
        /// </summary>
        private static XElement GetDisconnectResponseFromXml(XElement xml)
        {
            XElement disconnectResponse = xml.Descendants(NsTRFIDCommunication + "DisconnectResponse").FirstOrDefault();

            if (disconnectResponse == null)
                throw new FdtXmlTransformationException("The expected element 'DisconnectResponse' could not be found in the provided xml document.");

            return disconnectResponse;
        }

        private static XElement GetConnectResponseFromXml(XElement xml)
        {
            XElement ConnectResponse = xml.Descendants(NsTRFIDCommunication + "ConnectResponse").FirstOrDefault();

            if (ConnectResponse == null)
                throw new FdtXmlTransformationException("The expected element 'ConnectResponse' could not be found in the provided xml document.");

            return ConnectResponse;
        }

        private static XElement GetDataExchangeRequestFromXml(XElement xml)
        {
            XElement element = xml.Descendants(NsTRFIDCommunication + "DataExchangeRequest").FirstOrDefault();

            if (element == null)
                throw new FdtXmlTransformationException("The expected element 'DataExchangeRequest' could not be found in the provided xml document.");

            return element;
        }

        private static XElement GetDataExchangeResponseFromXml(XElement xml)
        {
            XElement element = xml.Descendants(NsTRFIDCommunication + "DataExchangeResponse").FirstOrDefault();

            if (element == null)
                throw new FdtXmlTransformationException("The expected element 'DataExchangeResponse' could not be found in the provided xml document.");

            return element;
        }

        private static XElement GetSubscribeResponseFromXml(XElement xml)
        {
            XElement element = xml.Descendants(NsTRFIDCommunication + "SubscribeResponse").FirstOrDefault();

            if (element == null)
                throw new FdtXmlTransformationException("The expected element 'SubscribeResponse' could not be found in the provided xml document.");

            return element;
        }

        private static XElement GetUnsubscribeResponseFromXml(XElement xml)
        {
            XElement element = xml.Descendants(NsTRFIDCommunication + "UnsubscribeResponse").FirstOrDefault();

            if (element == null)
                throw new FdtXmlTransformationException("The expected element 'UnsubscribeResponse' could not be found in the provided xml document.");

            return element;
        }

        private static XElement GetSubscribeRequestFromXml(XElement xml)
        {
            XElement element = xml.Descendants(NsTRFIDCommunication + "SubscribeRequest").FirstOrDefault();

            if (element == null)
                throw new FdtXmlTransformationException("The expected element 'SubscribeRequest' could not be found in the provided xml document.");

            return element;
        }

        private static XElement GetUnsubscribeRequestFromXml(XElement xml)
        {
            XElement element = xml.Descendants(NsTRFIDCommunication + "UnsubscribeRequest").FirstOrDefault();

            if (element == null)
                throw new FdtXmlTransformationException("The expected element 'UnsubscribeRequest' could not be found in the provided xml document.");

            return element;
        }

        /// <summary>
        /// Unlike the throwing helpers, this returns null when the element is absent, leaving
        /// CreateTransactionRequestFromXml and CreateTransactionResponseFromXml to decide what that
        /// means.
        /// </summary>
        private static XElement GetCommunicationDataFromXml(XElement xml)
        {
            XElement element = xml.Descendants(Fdt121Schema.NsFdt + "CommunicationData").FirstOrDefault();

            //Should be checked when it is needed

            return element;
        }

        /// <summary>
        /// Searches only below the element passed in, which CreateTransactionResponseFromXml sets
        /// to DataExchangeResponse.
        /// </summary>
        private static XElement GetStatusFromXml(XElement xml)
        {
            XElement element = xml.Descendants(NsTRFIDCommunication + "Status").FirstOrDefault();

            if (element == null)
                throw new FdtXmlTransformationException("The expected element 'Status' could not be found in the provided xml document.");

            return element;
        }

        /// <summary>
        /// Returns null when absent; CreateTransactionResponseFromXml requires either this element
        /// or CommandResponse.
        /// </summary>
        private static XElement GetCommunicationStatusFromXml(XElement xml)
        {
            XElement element = xml.Descendants(NsTRFIDCommunication + "CommunicationStatus").FirstOrDefault();

            //Should be checked when it is needed

            return element;
        }

        /// <summary>
        /// Returns null when absent; it is checked together with CommunicationStatus by the caller.
        /// </summary>
        private static XElement GetCommandResponseFromXml(XElement xml)
        {
            XElement element = xml.Descendants(NsTRFIDCommunication + "CommandResponse").FirstOrDefault();

            //Should be checked when it is needed

            return element;
        }

        /// <summary>
        /// Ignores namespaces. The expanded name string puts the namespace in braces before the
        /// local name, so Contains matches 'Abort' in any namespace, and also matches longer names
        /// that contain the word. The same test applies to attribute names.
        /// </summary>
        private static Guid GetCommunicationReferenceFromAbortXml(XElement xml)
        {
            foreach (XElement element in xml.Descendants().Select(element => element))
            {
                //the Namespace is not known yet -> "Abort" is used.
                if (element.Name.ToString().Contains("Abort"))
                {
                    foreach (XAttribute attribute in element.Attributes())
                    {
                        if (attribute.Name.ToString().Contains("communicationReference"))
                        {
                            // The first element and attribute that match decide; an invalid Guid
                            // there throws instead of moving on to a later match.
                            return CreateGuidWithCheck(attribute.Value);
                        }
                    }
                }
            }

            throw new FdtXmlTransformationException("No communicationReference attribute found in provided XML element!");
        }

        /// <summary>
        /// Reads the unprefixed communicationReference on the element itself, not on its
        /// descendants. A missing, empty, malformed or overflowing value each gets its own message.
        /// </summary>
        private static Guid GetCommunicationReferenceWithCheck(XElement element)
        {
            var guidAttribute = element.Attribute("communicationReference");
            if (guidAttribute == null)
                throw new FdtXmlTransformationException("No communicationReference found in provided XML element");

            if (String.IsNullOrEmpty(guidAttribute.Value))
                throw new FdtXmlTransformationException("The attribute 'communicationReference' has an empty value. a string representation of System.Guid is expected.");

            try
            {
                // The Guid string constructor accepts the common layouts, for example with or
                // without hyphens and braces.
                return new Guid(guidAttribute.Value);
            }
            catch (FormatException format)
            {
                throw new FdtXmlTransformationException("The attribute 'communicationReference' has an invalid value (invalid format).", format);
            }
            catch (OverflowException ov)
            {
                throw new FdtXmlTransformationException("The attribute 'communicationReference' has an invalid value (overflow).", ov);
            }
        }

        /// <summary>
        /// Takes the first ShortAddress element under the given root and parses its mandatory
        /// shortAddress attribute as an int.
        /// </summary>
        private static int GetShortAddressWithCheck(XElement xmlElement)
        {
            XElement i = GetSlaveAddressFromXml(xmlElement);
            return ParseIntWithCheck(GetAttributeWithCheck(i, "shortAddress"));
        }

        /// <summary>
        /// The attribute must not be null, and callers pass results of GetAttributeWithCheck or
        /// attributes they have already tested. For example, '12' gives 12, '' fails as empty, 'x'
        /// as a format error, and '256' as an overflow.
        /// </summary>
        private static byte ParseByteWithCheck(XAttribute attr)
        {
            if (String.IsNullOrEmpty(attr.Value))
                throw new FdtXmlTransformationException("The attribute '" + attr.Name + "' is empty. A number is expected.");

            try
            {
                return byte.Parse(attr.Value);
            }
            catch (FormatException format)
            {
                throw new FdtXmlTransformationException("The attribute '" + attr.Name + "' has an invalid value (invalid format).", format);
            }
            catch (OverflowException ov)
            {
                throw new FdtXmlTransformationException("The attribute '" + attr.Name + "' has an invalid value (overflow).", ov);
            }
        }

        /// <summary>
        /// Applies the same checks as ParseByteWithCheck over the int range; for example, '-5'
        /// gives -5, while '2147483648' fails as an overflow.
        /// </summary>
        private static int ParseIntWithCheck(XAttribute attr)
        {
            if (String.IsNullOrEmpty(attr.Value))
                throw new FdtXmlTransformationException("The attribute '" + attr.Name + "' is empty. A number is expected.");

            try
            {
                return int.Parse(attr.Value);
            }
            catch (FormatException format)
            {
                throw new FdtXmlTransformationException("The attribute '" + attr.Name + "' has an invalid value (invalid format).", format);
            }
            catch (OverflowException ov)
            {
                throw new FdtXmlTransformationException("The attribute '" + attr.Name + "' has an invalid value (overflow).", ov);
            }
        }

        /// <summary>
        /// Determines whether the connect request is an inline for FDT/TRFID (with more parameters) or
        /// a standard FDT121Schema connect request.
        /// </summary>
        /// <param name="rootElement">The root element.</param>
        /// <returns>
        ///   <c>true</c> if xml is extended; otherwise, <c>false</c>.
        /// </returns>
        private static bool CheckInlineSchema(XElement rootElement)
        {
            // Only a direct child counts, so an extended ConnectRequest nested deeper gives false
            // and the basic parser is used.
            if (rootElement.Element(NsTRFIDCommunicationExtended + "ConnectRequest") != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the extended ConnectRequest xml template of FDT TRFID specification
        /// </summary>
        private static XElement ConnectRequestTemplate()
        {
            // The template text is parsed on every call, so each caller gets its own tree to
            // modify.
            return XDocument.Parse(XmlTemplates.ConnectRequestXmlTemplate).Root;
        }
    }
}
