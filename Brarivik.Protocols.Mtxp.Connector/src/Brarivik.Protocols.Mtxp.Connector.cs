/*
 * Base for MTXP connectors. It declares the whole command set as abstract members: sync and async
 * pairs for gateway queries, process and parameter data, object access, download mode and raw
 * mode. Static factories turn a configuration string such as "type:COM;comport:COM3" into a
 * key/value dictionary and wrap the matching communication adapter in a GenericMtxpConnector.
 * OpenConnectorOld picks among three built-in adapters with a fixed switch, while OpenConnector
 * searches loaded assemblies for an adapter class by its ComType. Disposal only calls Disconnect.
 */
using System.Linq;
using JetBrains.Annotations;
using System.IO.Ports;
using System.Net.Sockets;
using Brarivik.Protocols.Mtxp.Connector.Adapter;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using System.Threading.Tasks;
using System;
using Brarivik.Protocols.Mtxp.Connector.Extensions;
using System.Collections.Generic;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.FrameConverter;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using System.Reflection;

namespace Brarivik.Protocols.Mtxp.Connector
{
    /// <summary>
    ///     Abstract class which provides general (non communication channel specific) MTXP methods.
    /// </summary>
    public abstract class MtxpConnector : IMtxpConnector, IDisposable
    {
        #region abstract

        #region CommunicationCommands
        /// <summary>
        /// Dispose calls Disconnect, so an implementation's Disconnect runs on every exit from a
        /// using block, whether or not Connect was called.
        /// </summary>
        public abstract void Connect();
        public abstract void Disconnect();
        public abstract void ChangeTimings(MtxpTimings timingSetting = MtxpTimings.Default, int readTimeout = -1, int writeTimeout = -1, int connectTimeout = -1);
        public abstract void SwitchAsyncMode(bool inAsyncMode = false);
        #endregion

        #region Sync PAP-Commands
        public abstract IList<uint> GetModuleList();
        public abstract Task<IList<uint>> GetModuleListAsync();
        public abstract byte[] GetGatewayVersion();
        public abstract Task<byte[]> GetGatewayVersionAsync();
        public abstract string GetGatewayIdString();
        public abstract Task<string> GetGatewayIdStringAsync();
        public abstract string GetGatewayBootFunctionIdString();
        public abstract Task<string> GetGatewayBootFunctionIdStringAsync();
        public abstract byte[] GetGatewayBootVersion();
        public abstract Task<byte[]> GetGatewayBootVersionAsync();
        public abstract byte[] GetStationAddress();
        public abstract Task<byte[]> GetStationAddressAsync();
        public abstract void SetStationAddress(byte[] aAddress);
        public abstract Task SetStationAddressAsync(byte[] aAddress);
        public abstract uint GetGatewayId();
        public abstract Task<uint> GetGatewayIdAsync();
        public abstract string GetGatewayVersionString();
        public abstract Task<string> GetGatewayVersionStringAsync();
        public abstract IEnumerable<MtxpGatewayError> GetGatewayErrorList();
        public abstract Task<IEnumerable<MtxpGatewayError>> GetGatewayErrorListAsync();
        public abstract byte[] GetProcessInData();
        public abstract Task<byte[]> GetProcessInDataAsync();
        public abstract byte[] GetProcessOutData();
        public abstract Task<byte[]> GetProcessOutDataAsync();
        public abstract byte[] GetParameterData();
        public abstract Task<byte[]> GetParameterDataAsync();
        public abstract void SetProcessOutData(byte[] aParam);
        public abstract Task SetProcessOutDataAsync(byte[] aParam);
        public abstract void SetParameterData(byte[] aParam);
        public abstract Task SetParameterDataAsync(byte[] aParam);
        public abstract byte[] GetDiagData();
        public abstract Task<byte[]> GetDiagDataAsync();
        public abstract byte GetGatewayOperationMode();
        public abstract Task<byte> GetGatewayOperationModeAsync();
        public abstract void SetGatewayOperationMode(byte aMode);
        public abstract Task SetGatewayOperationModeAsync(byte aMode);
        public abstract void ExecHardwareReset();
        public abstract Task ExecHardwareResetAsync();
        public abstract uint GetGatewayTime();
        public abstract Task<uint> GetGatewayTimeAsync();
        public abstract byte[] GetModuleSWRev();
        public abstract Task<byte[]> GetModuleSWRevAsync();
        public abstract byte[] GetModuleTyp();
        public abstract Task<byte[]> GetModuleTypAsync();
        public abstract Version GetArgeeKernelVersion();
        public abstract string GetProfinetName();
        public abstract void SetProfinetName([NotNull] string aProfinetName);
        public abstract Task<string> GetProfinetNameAsync();
        public abstract Task SetProfinetNameAsync([NotNull] string aProfinetName);
        public abstract bool GetDhcpClientIsActive();
        public abstract void SetArgeeLockbit(bool aLockBit);
        public abstract bool GetArgeeLockbit();
        public abstract string GetArgeeTitle();
        public abstract void EnterPrivilegedMode([NotNull] string aPassword);
        public abstract Task EnterPrivilegedModeAsync([NotNull] string aClientDescription);
        public abstract string GetPrivilegedName();
        public abstract Task<string> GetPrivilegedNameAsync();
        public abstract byte[] DoService([NotNull] MtxpServiceId aService, [CanBeNull] byte[] aParameter);
        public abstract Task<byte[]> DoServiceAsync([NotNull] MtxpServiceId aService, [CanBeNull] byte[] aParameter);
        #endregion

        #region DownloadMode commands
        public abstract Task DownloadImageStartAsync(int aAdress, uint aLength, [NotNull][ItemNotNull] byte[] aPrefix = null);
        public abstract Task DownloadImageBlockAsync([NotNull] byte[] aBlock);
        public abstract Task DownloadImageEndAsync();
        #endregion

        #region OBJ
        /// <summary>
        ///     Read any object.
        /// </summary>
        public abstract byte[] GetObj(uint uid, ushort instance, ushort count);

        public abstract Task<byte[]> GetObjAsync(uint uid, ushort instance, ushort count);

        /// <summary>
        ///     Write any object..
        /// </summary>
        public abstract void SetObj(uint uid, ushort instance, byte[] data);

        public abstract Task SetObjAsync(uint uid, ushort instance, byte[] data);
        #endregion

        #region RawMode
        public abstract void WriteRawBlock([NotNull] byte[] aBuffer);
        public abstract Task WriteRawBlockAsync([NotNull] byte[] aBuffer);
        public abstract byte[] ReadRawBlock(int count);
        public abstract Task<byte[]> ReadRawBlockAsync(int count);

        public abstract void SetBaudrateIndex(MtxpSupportedBaudrateIndex aBaudrateIndex);
        public abstract Task SetBaudrateIndexAsync(MtxpSupportedBaudrateIndex aBaudrateIndex);
        #endregion

        public abstract MtxpFrame SendAndReceiveMtxpFrame(MtxpFrame aInputMtxpFrame, bool aCheckFlag = true);
        public abstract Task<MtxpFrame> SendAndReceiveMtxpFrameAsync(MtxpFrame aInputMtxpFrame, bool aCheckFlag = true);

        #endregion

        #region statics
        /// <summary>
        ///     Open a new connection (only Offline Mode)
        /// </summary>
        public static IMtxpConnector OpenConnectorOld(string aConfigurationString)
        {
            // A null or empty string yields null rather than an exception; a malformed string
            // still throws from the parser.
            if (string.IsNullOrEmpty(aConfigurationString))
            {
                return null;
            }

            // The whole string is parsed before the type check, so a malformed part throws even
            // when no type key is present.
            var lConfigDict = ParseConfigurationToDictionary(aConfigurationString);

            // A missing type key gives null, while missing adapter parameters further down throw
            // ArgumentException.
            if (!lConfigDict.ContainsKey("type"))
            {
                return null;
            }

            // Matching is exact and case sensitive. The parser trims only keys, so "com", or
            // "type: COM" with its leading space, falls to default and returns null.
            switch (lConfigDict["type"])
            {
                case "COM":
                    return OpenRs232Server(lConfigDict);
                case "ETHERNET":
                    return OpenEthernetServer(lConfigDict);
                case "STREAM":
                    return OpenStreamServer(lConfigDict);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same null rules as OpenConnectorOld, but the adapter is found by reflection instead of a
        /// fixed switch, so any adapter class in a loaded Brarivik assembly can be chosen without
        /// changing this method.
        /// </summary>
        public static IMtxpConnector OpenConnector(string aConfigurationString)
        {
            if (string.IsNullOrEmpty(aConfigurationString))
            {
                return null;
            }

            var lConfigDict = ParseConfigurationToDictionary(aConfigurationString);

            if (!lConfigDict.ContainsKey("type"))
            {
                return null;
            }

            // A null result means no loaded adapter claims this type, which ends in the same null
            // return as an unknown type.
            var lAdapterType = GetAdapterTypeForType(lConfigDict["type"]);
            if (lAdapterType != null)
            {
                // Builds the closed type GenericMtxpConnector<T> at run time, because T is only
                // known here.
                Type lConnectorType = typeof(GenericMtxpConnector<>).MakeGenericType(new Type[] { lAdapterType });
                // The adapter needs a public constructor that takes the whole configuration
                // dictionary, from which it reads its own keys; without one, Activator throws
                // MissingMethodException.
                var lAdapter = (ComAdapterBase)Activator.CreateInstance(lAdapterType, new object[] { lConfigDict });
                // The connector is created with the adapter as its single constructor argument.
                return (IMtxpConnector)Activator.CreateInstance(lConnectorType, lAdapter);
            }

            return null;
        }

        /// <summary>
        /// Returns the first adapter class whose ComType property value equals the requested type
        /// in upper case, or null when none matches.
        /// </summary>
        private static Type GetAdapterTypeForType(string aComType)
        {
            // Only assemblies already loaded whose full name starts with "Brarivik" are searched.
            // An adapter in an assembly that has not been loaded yet is not found.
            IEnumerable<Assembly> lBrarivikAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => x.FullName.StartsWith("Brarivik"));

            foreach (var lAssembly in lBrarivikAssemblies)
            {
                foreach (var lType in lAssembly.GetTypes())
                {
                    // Only direct subclasses count: a class deriving from another adapter class is
                    // skipped, even if it has its own ComType.
                    if (lType.BaseType == typeof(ComAdapterBase))
                    {
                        var lComTypeProperty = lType.GetProperty("ComType");
                        if (lComTypeProperty != null)
                        {
                            // The value is read with the Type object itself passed as the target,
                            // and the cast throws if the value is not a string.
                            var lComType = (string)lComTypeProperty.GetValue(lType);

                            // Only the request is upper-cased, so "com" finds an adapter whose
                            // ComType is "COM" but never one declared in lower case.
                            if (lComType == aComType.ToUpper())
                            {
                                return lType;
                            }
                        }
                    }
                }
            }

            // Also reached when no Brarivik assembly has been loaded.
            return null;
        }

        private static IMtxpConnector OpenStreamServer(Dictionary<string, string> mConfigDict)
        {
            // The stream adapter gets the full dictionary; no keys are checked here.
            return new GenericMtxpConnector<ComAdapterStream>(new ComAdapterStream(mConfigDict));
        }

        private static IMtxpConnector OpenEthernetServer(Dictionary<string, string> mConfigDict)
        {
            // Example: "type:ETHERNET;address:gw1" uses port 58554, while adding "port:abc"
            // throws.
            if (!mConfigDict.ContainsKey("address"))
            {
                throw new ArgumentException("parameter address is missing in configuration");
            }

            int lPortInt = 58554;

            // TryParse would leave 0 on failure, but the throw runs before the value is used.
            if (mConfigDict.ContainsKey("port") && !int.TryParse(mConfigDict["port"], out lPortInt))
            {
                throw new ArgumentException(mConfigDict["port"] + " is not a valid port number");
            }

            return new GenericMtxpConnector<ComAdapterEthernet>(new ComAdapterEthernet(mConfigDict["address"], lPortInt));
        }

        private static IMtxpConnector OpenRs232Server(Dictionary<string, string> mConfigDict)
        {
            if (!mConfigDict.ContainsKey("comport"))
            {
                throw new ArgumentException("parameter comport is missing in configuration");
            }

            // baudRate is optional: when it is absent or "0", 9600 is kept, because the "0" test
            // short-circuits before TryParse; "19200" gives 19200 and "fast" throws.
            int lBaudrate = 9600;
            if (mConfigDict.ContainsKey("baudRate") && mConfigDict["baudRate"] != "0" && !int.TryParse(mConfigDict["baudRate"], out lBaudrate))
            {
                throw new ArgumentException("parameter baudRate " + mConfigDict["baudRate"] + " is not valid ");
            }

            // The serial line always uses no parity, 8 data bits and one stop bit; only the port
            // name and baud rate come from the configuration.
            return new GenericMtxpConnector<ComAdapterSerial>(new ComAdapterSerial(mConfigDict["comport"], lBaudrate, Parity.None, 8, StopBits.One));
        }
        #endregion

        /// <summary>
        ///     Get version of library
        /// </summary>
        public string GetVersion()
        {
            // Reads the file version attribute of this library's assembly, not the caller's; First
            // throws InvalidOperationException when the attribute is absent.
            return ((AssemblyFileVersionAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true).First()).Version;
        }

        #region protected helpers
        protected static Dictionary<string, string> ParseConfigurationToDictionary(string aConfigurationString)
        {
            // Splits on ';', splits each part at its first ':' and trims only the key. Example:
            // "type:COM; comport:COM3" gives {"type":"COM","comport":"COM3"}. A trailing ';'
            // leaves an empty part without ':', which throws; a repeated key makes ToDictionary
            // throw ArgumentException.
            var lConfigDictionary = aConfigurationString.Split(';').Select(ParseConfigurationStringToKeyValue).ToDictionary(keyvaluecoll => keyvaluecoll[0].Trim(), keyvaluecoll => keyvaluecoll[1]);

            return lConfigDictionary;
        }

        private static string[] ParseConfigurationStringToKeyValue(string keyvalue)
        {
            if (!keyvalue.Contains(":"))
            {
                throw new ArgumentException("configuration substring " + keyvalue + " is invalid");
            }
            // Only the first colon separates, so a value may contain more colons: "a:b:c" gives
            // key "a" and value "b:c".
            var lDoubleColPos = keyvalue.IndexOf(":");
            var lKey = keyvalue.Substring(0, lDoubleColPos);
            var lValue = keyvalue.Substring(lDoubleColPos + 1);

            return new[] { lKey, lValue };
        }
        #endregion

        /// <summary>
        ///     Call disconnect
        /// </summary>     
        public void Dispose()
        {
            Disconnect();
        }
    }
}
