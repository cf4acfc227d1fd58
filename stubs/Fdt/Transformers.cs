// Stand-in for the FDT 2 framework's FDT 1.2.1 bridge (namespaces Fdt.Transformers, Fdt.Dtm.Channels, not served): the base
// classes of the protocol specific XML <-> object transformers, the FDT 1.2.1 data type namespace and shared checks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace Fdt.Transformers
{
    /// <summary>The FDT 1.2.1 data type schema.</summary>
    public static class Fdt121Schema
    {
        public static readonly XNamespace NsFdt = "x-schema:FDTDataTypesSchema.xml";
    }

    public class FdtXmlTransformationException : FdtException
    {
        public FdtXmlTransformationException(string message) : base(message) { }
        public FdtXmlTransformationException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>Severity of a transformer trace line (the values of System.Diagnostics.TraceEventType).</summary>
    public enum TraceEventType
    {
        Critical = 1,
        Error = 2,
        Warning = 4,
        Information = 8,
        Verbose = 16
    }

    public enum TypeOfTransactionRequest
    {
        TransactionRequest,
        SubscribeRequest,
        UnsubscribeRequest
    }

    public enum TypeOfTransactionResponse
    {
        TransactionResponse,
        TransactionResponseOfBurstData,
        SubscribeResponse,
        UnsubscribeResponse,
        ErrorInformation
    }

    /// <summary>Base of every transformer: protocol ids and the checks the transformers share.</summary>
    public abstract class FdtSchemaTransformer<T>
    {
        private static readonly System.Diagnostics.TraceSource Trace = new System.Diagnostics.TraceSource("Fdt.Transformers");

        public virtual Guid[] ProtocolId => new Guid[0];

        /// <summary>Throws an FdtXmlTransformationException for a null argument.</summary>
        public static void CheckForNull(object value)
        {
            if (value == null)
            {
                throw new FdtXmlTransformationException("The provided object is null.");
            }
        }

        public static XElement GetElementWithCheck(XElement parent, XNamespace ns, string name)
        {
            var element = parent.DescendantsAndSelf(ns + name).FirstOrDefault();
            if (element == null)
            {
                throw new FdtXmlTransformationException($"The expected element '{name}' could not be found in the provided xml document.");
            }

            return element;
        }

        public static XAttribute GetAttributeWithCheck(XElement element, XName name)
        {
            var attribute = element.Attribute(name);
            if (attribute == null)
            {
                throw new FdtXmlTransformationException($"The expected attribute '{name}' could not be found in element '{element.Name.LocalName}'.");
            }

            return attribute;
        }

        public static XAttribute GetAttributeWithCheck(XElement element, XNamespace ns, string name)
        {
            return GetAttributeWithCheck(element, ns + name);
        }

        /// <summary>Writes a line to the trace source "Fdt.Transformers".</summary>
        protected void TraceEvent(TraceEventType type, string message)
        {
            Trace.TraceEvent((System.Diagnostics.TraceEventType)(int)type, 0, message);
        }

        public static Guid CreateGuidWithCheck(string value)
        {
            Guid guid;
            if (!Guid.TryParse(value, out guid))
            {
                throw new FdtXmlTransformationException($"'{value}' is no valid GUID.");
            }

            return guid;
        }
    }

    /// <summary>Turns the FDT 1.2.1 communication XML of a protocol into FDT 2 channel messages and back.</summary>
    public abstract class FdtCommunicationSchemaTransformer : FdtSchemaTransformer<FdtCommunicationSchemaTransformer>
    {
        /// <summary>True: XML is written the way FDT 1.2.0 frames read it (no system tag, no burst flag).</summary>
        public bool Fdt120Compatibility { get; set; }

        public abstract bool IsDeviceInitiatedDataTransferSupportedByProtocol { get; }

        /// <summary>Bytes as FDT 1.2.1 binhex text: two hex digits a byte ("0A1B").</summary>
        protected static string ConvertArrayOfBytesToBinHexString(byte[] bytes)
        {
            return bytes == null ? string.Empty : string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        protected static byte[] ConvertBinhexStringToArrayOfBytes(string binhex)
        {
            binhex = (binhex ?? string.Empty).Trim();
            if (binhex.Length % 2 != 0)
            {
                throw new FdtXmlTransformationException($"'{binhex}' is no binhex string (odd length).");
            }

            try
            {
                return Enumerable.Range(0, binhex.Length / 2).Select(i => Convert.ToByte(binhex.Substring(i * 2, 2), 16)).ToArray();
            }
            catch (FormatException e)
            {
                throw new FdtXmlTransformationException($"'{binhex}' is no binhex string.", e);
            }
        }

        /// <summary>The FDT 1.2.1 CommunicationError element of a document, or null.</summary>
        protected static XElement GetErrorInformationFromXmlWithoutCheck(XElement xml)
        {
            return xml.DescendantsAndSelf(Fdt121Schema.NsFdt + "CommunicationError").FirstOrDefault();
        }

        protected static XElement GetErrorInformationFromXmlWithCheck(XElement xml)
        {
            var element = GetErrorInformationFromXmlWithoutCheck(xml);
            if (element == null)
            {
                throw new FdtXmlTransformationException("The expected element 'CommunicationError' could not be found in the provided xml document.");
            }

            return element;
        }

        public abstract ConnectRequest CreateConnectRequestFromXml(string xmlConnectRequest, string xmlParameterDocument, string fdt121SystemTag, List<Guid> activeProtocolId);
        public abstract string CreateConnectRequestXml(ConnectRequest request);
        public abstract ConnectResponse CreateConnectResponseFromXml(string xmlDocument);
        public abstract string CreateConnectResponseXml(ConnectResponse response);
        public abstract DisconnectRequest CreateDisconnectRequestFromXml(string xmlDocument);
        public abstract string CreateDisconnectRequestXml(DisconnectRequest request);
        public abstract DisconnectResponse CreateDisconnectResponseFromXml(string xmlDocument);
        public abstract DisconnectResponse CreateDisconnectResponseForAbort(Guid communicationReference);
        public abstract string CreateDisconnectResponseXml(DisconnectResponse response);
        public abstract TransactionRequest CreateTransactionRequestFromXml(string xmlDocument);
        public abstract string CreateTransactionRequestXml(TransactionRequest request, Guid communicationReference);
        public abstract TransactionResponse CreateEmptyTransactionResponse(TransactionRequest transactionRequest);
        public abstract TransactionResponse CreateTransactionResponseFromXml(string xmlDocument);
        public abstract string CreateTransactionResponseXml(TransactionResponse response);
        public abstract TypeOfTransactionResponse GetTypeOfTransactionResponse(string xmlDocument);
        public abstract TypeOfTransactionRequest GetTypeOfTransactionRequest(string xmlDocument);
        public abstract string CreateSubscribeRequestXml(SubscribeRequest subscriptionRequest);
        public abstract SubscribeRequest CreateSubscribeRequestFromXml(string xmlDocument);
        public abstract string CreateSubscribeResponseXml(SubscribeResponse subscribeResponse);
        public abstract SubscribeResponse CreateSubscribeResponseFromXml(string xmlDocument);
        public abstract string CreateUnsubscribeRequestXml(UnsubscribeRequest unsubscriptionRequest);
        public abstract UnsubscribeRequest CreateUnsubscribeRequestFromXml(string xmlDocument);
        public abstract string CreateUnsubscribeResponseXml(UnsubscribeResponse unsubscribeResponse);
        public abstract UnsubscribeResponse CreateUnsubscribeResponseFromXml(string xmlDocument);
        public abstract string CreateAbortXml(Guid communicationReference);
        public abstract AbortMessage CreateAbortFromXml(string xmlDocument);
        public abstract string CreateCommunicationErrorXml(CommunicationError error);
        public abstract CommunicationError CreateCommunicationErrorFromXml(string errorXml);
        public abstract AbortMessage CreateOnAbortMessage(string communicationReference);
        public abstract string CreateCommunicationErrorXmlForResponses(string systemGuiLabel);
        public abstract string CreateCommunicationErrorXmlForSubscribeResponse(Guid communicationReference);
        public abstract string CreateCommunicationErrorXmlForUnsubscribeResponse(Guid communicationReference);
    }

    /// <summary>Turns the FDT 1.2.1 parameter document of a DTM into address, network and channel data and back.</summary>
    public abstract class DtmParameterSchemaTransformer : FdtSchemaTransformer<DtmParameterSchemaTransformer>
    {
        /// <summary>The FDT 1.2.1 DTM parameter schema.</summary>
        public static readonly XNamespace NsParameters = "x-schema:DTMParameterSchema.xml";

        /// <summary>The fdt:VersionInformation element of a device type.</summary>
        public static XElement CreateVersionInformationElement(DeviceTypeInfo deviceTypeInfo)
        {
            CheckForNull(deviceTypeInfo);
            return new XElement(Fdt121Schema.NsFdt + "VersionInformation",
                new XAttribute("name", deviceTypeInfo.Name ?? string.Empty),
                new XAttribute(Fdt121Schema.NsFdt + "id", deviceTypeInfo.DeviceTypeId.ToString()));
        }

        /// <summary>The root element of a parameter document; throws for a document that cannot be parsed.</summary>
        protected XElement GetRootFromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                throw new FdtXmlTransformationException("The parameter document is empty.");
            }

            try
            {
                return XDocument.Parse(xml).Root;
            }
            catch (Exception e)
            {
                throw new FdtXmlTransformationException("The parameter document could not be parsed.", e);
            }
        }

        public abstract string SetActiveProtocol(string oldParameterDocument, List<Guid> activeProtocolId);

        public abstract string ChangeAddress(string oldParameterDocument, AddressInfo newAddress, List<Guid> activeProtocolId);

        public abstract string ChangeNetworkDataInfo(string oldParameterDocument, NetworkDataInfo newInfo, List<Guid> activeProtocolId);

        protected abstract XElement CreateDeviceInformationXml(AddressInfo addressInfo, ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo, NetworkDataInfo networkDataInfo, string systemGuiLabel, List<Guid> activeProtocolId);

        protected abstract void ReadProtocolSpecificInformationFromXml(XElement root, ref AddressInfo addressInfo, ref NetworkDataInfo networkDataInfo, out List<Guid> activeProtocolId);

        /// <summary>The device part of a parameter document.</summary>
        public string CreateParameterXml(AddressInfo addressInfo, ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo, NetworkDataInfo networkDataInfo, string systemGuiLabel, List<Guid> activeProtocolId)
        {
            return CreateDeviceInformationXml(addressInfo, processDataInfo, channelInfo, networkDataInfo, systemGuiLabel, activeProtocolId).ToString();
        }

        /// <summary>Address, network data and active protocols of a parameter document.</summary>
        public void ReadParameterXml(string parameterDocument, out AddressInfo addressInfo, out NetworkDataInfo networkDataInfo, out List<Guid> activeProtocolId)
        {
            addressInfo = null;
            networkDataInfo = null;
            ReadProtocolSpecificInformationFromXml(XElement.Parse(parameterDocument), ref addressInfo, ref networkDataInfo, out activeProtocolId);
        }
    }

    /// <summary>Turns the FDT 1.2.1 channel parameter XML into IO signal and channel data and back.</summary>
    public abstract class FdtChannelParameterSchemaTransformer : FdtSchemaTransformer<FdtChannelParameterSchemaTransformer>
    {
        public abstract string CreateChannelParameterXml(IOSignalInfo ioSignalInfo, CommunicationChannelItem communicationChannelInfo, DeviceTypeInfo deviceTypeInfo);

        public abstract void CreateChannelInfoFromXml(string xml, out IOSignalInfo ioSignalInfo, out CommunicationChannelItem communicationChannelInfo);
    }
}
