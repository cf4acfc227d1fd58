using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Adapter;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Brarivik.Protocols.Mtxp.FrameConverter;

namespace Brarivik.Protocols.Mtxp.Connector
{
    /// <summary>
    /// Abstract base for all gateway connectors. The static members build a connector from
    /// "key:value;key:value" configuration text. The abstract members are the gateway operations
    /// each concrete connector implements.
    /// </summary>
    public abstract class MtxpConnector : IMtxpConnector
    {
        #region static members

        /// <summary>
        /// This is the deprecated version of OpenConnector method. It executes an old style config string
        /// This function is kept for completeness and allow old code to still run correctly.
        /// It is recommended to upgrade to new style configuration strings and call
        /// OpenConnector, because this function is deprecated and will be removed soon.
        /// </summary>
        /// <param name="aConfigurationString"></param>
        /// <returns></returns>
        public static IMtxpConnector OpenConnectorOld(string aConfigurationString)
        {
            // Null or empty text gives null, not an exception. A missing "type" key below does the
            // same.
            if (string.IsNullOrEmpty(aConfigurationString)) return null;

            // Parsing throws ArgumentException for a segment without ':' or for a duplicate key.
            var configDict = ParseConfigurationToDictionary(aConfigurationString);

            if (!configDict.ContainsKey("type")) return null;

            // The match is exact and case-sensitive, and values are not trimmed. So "com" or "
            // COM" fall to default and give null.
            switch (configDict["type"])
            {
                case "COM":
                    return OpenRs232Server(configDict);

                case "ETHERNET":
                    return OpenEthernetServer(configDict);

                case "STREAM":
                    return OpenStreamServer(configDict);

                default:
                    return null;
            }
        }

        public static IMtxpConnector OpenConnector(string aConfigurationString)
        {
            if (string.IsNullOrEmpty(aConfigurationString)) return null;

            var configDict = ParseConfigurationToDictionary(aConfigurationString);

            if (!configDict.ContainsKey("type")) return null;

            // Unlike the old form, the type is resolved by reflection, so new link kinds only need
            // a new adapter class. A null result means no adapter reports this type.
            var comDriverType = GetAdapterTypeForType(configDict["type"]);
            if (comDriverType != null)
            {
                // The adapter needs a public constructor taking the configuration dictionary. The
                // generic connector needs one taking the adapter. Otherwise Activator throws
                // instead of returning null.
                var genericConnectorType = typeof(GenericMtxpConnector<>).MakeGenericType(comDriverType);
                var comDriver =
                    (ComAdapterBase)Activator.CreateInstance(comDriverType, new object[] { configDict });
                return (IMtxpConnector)Activator.CreateInstance(genericConnectorType, comDriver);
            }

            return null;
        }

        private static Type GetAdapterTypeForType(string aComType)
        {
            // Only assemblies already loaded into the AppDomain whose full name starts with
            // "Brarivik" are searched. An adapter in an assembly that has not loaded yet is not
            // found.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(x => x.FullName.StartsWith("Brarivik")))
            {
                foreach (var type in asm.GetTypes())
                {
                    // Only direct subclasses of ComAdapterBase qualify. A class deriving from
                    // another adapter is skipped.
                    if (type.BaseType == typeof(ComAdapterBase))
                    {
                        // ComType is read without an adapter instance, so only a static property
                        // yields a value here.
                        var prop = type.GetProperty("ComType");
                        if (prop != null)
                        {
                            // The request is upper-cased but ComType is not, so ComType must be
                            // declared in upper case to ever match. The first matching type found
                            // wins.
                            if ((string)prop.GetValue(type) == aComType.ToUpper())
                                return type;
                        }
                    }
                }
            }

            return null;
        }

        private static IMtxpConnector OpenStreamServer(Dictionary<string, string> mConfigDict)
        {
            return new GenericMtxpConnector<ComAdapterStream>(new ComAdapterStream(mConfigDict));
        }

        private static IMtxpConnector OpenEthernetServer(Dictionary<string, string> mConfigDict)
        {
            // A missing address throws, while a missing or unknown type returns null.
            if (!mConfigDict.ContainsKey("address"))
                throw new ArgumentException("parameter address is missing in configuration");

            // Used when the configuration has no "port" key.
            var port = 58554;

            // No range check is made, so any int, including negative values, reaches the adapter.
            if (mConfigDict.ContainsKey("port") && !int.TryParse(mConfigDict["port"], out port))
                throw new ArgumentException(mConfigDict["port"] + " is not a valid port number");
            return new GenericMtxpConnector<ComAdapterEthernet>(new ComAdapterEthernet(mConfigDict["address"], port));
        }

        private static IMtxpConnector OpenRs232Server(Dictionary<string, string> mConfigDict)
        {
            if (!mConfigDict.ContainsKey("comport"))
                throw new ArgumentException("parameter comport is missing in configuration");

            // Used when "baudRate" is absent or is "0".
            var speed = 9600;

            // Dictionary keys are case-sensitive, so "baudrate" or "BaudRate" is ignored and 9600
            // is used.
            if (mConfigDict.ContainsKey("baudRate") && mConfigDict["baudRate"] != "0")
            {
                if (!int.TryParse(mConfigDict["baudRate"], out speed))
                    throw new ArgumentException("parameter baudRate " + mConfigDict["baudRate"] + " is not valid ");
            }

            // Framing is fixed to 8 data bits, no parity, one stop bit. Only the port and speed
            // come from the configuration.
            return new GenericMtxpConnector<ComAdapterSerial>(
                new ComAdapterSerial(mConfigDict["comport"], speed, System.IO.Ports.Parity.None, 8,
                    System.IO.Ports.StopBits.One));
        }

        public string GetVersion()
        {
            // Reports the file version of the assembly holding this class, not of a derived
            // connector's assembly. First() throws if that attribute is absent.
            var attribute =
                (System.Reflection.AssemblyFileVersionAttribute)System.Reflection.Assembly.GetExecutingAssembly()
                    .GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true)
                    .First();

            return attribute.Version;
        }

        /// <summary>
        /// helper function. parses the key value pairs witch are seperated
        /// by the ';' and saved into the dictionary.
        /// </summary>
        /// <param name="aConfigurationString"></param>
        /// <returns></returns>
        protected static Dictionary<string, string> ParseConfigurationToDictionary(string aConfigurationString)
        {
            // Keys are trimmed, values are not. A trailing ';' leaves an empty segment, which
            // throws. Example: "type:COM; comport:COM3;baudRate:115200" gives type="COM",
            // comport="COM3", baudRate="115200".
            return aConfigurationString.Split(';')
                .Select(ParseConfigurationStringToKeyValue).ToDictionary(keyvaluecoll => keyvaluecoll[0].Trim(),
                    keyvaluecoll => keyvaluecoll[1]);
        }

        private static string[] ParseConfigurationStringToKeyValue(string keyvalue)
        {
            if (!keyvalue.Contains(":"))
                throw new ArgumentException("configuration substring " + keyvalue + " is invalid");

            // Splits at the first ':' only, so values may contain colons: "a:b:c" gives key "a"
            // and value "b:c".
            var index = keyvalue.IndexOf(":");

            var key = keyvalue.Substring(0, index);
            var value = keyvalue.Substring(index + 1);

            return new[] { key, value };
        }

        #endregion

        #region MTXP-Methods

        /// <summary>
        /// Disposing only disconnects, so a using block closes the link.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
        }

        public abstract void Connect();
        public abstract void Disconnect();
        public abstract void ChangeTimings(MtxpTimings timingSetting = MtxpTimings.Default, int readTimeout = -1, int writeTimeout = -1, int connectTimeout = -1);
        public abstract void SwitchAsyncMode(bool inAsyncMode = false);

        public abstract IList<uint> GetModuleList();

        public abstract Task<IList<uint>> GetModuleListAsync();

        /// <summary>
        /// kernel SW version
        /// </summary>
        /// <returns>mSwRev[x] = Rev.xy</returns>
        public abstract byte[] GetGatewayVersion();

        /// <summary>
        /// kernel SW version
        /// </summary>
        /// <returns>mSwRev[x] = Rev.xy</returns>
        public abstract Task<byte[]> GetGatewayVersionAsync();

        /// <summary>
        /// Gatewayname (e.g. TBEN-L4-32DXP) beginning to the left
        /// </summary>
        /// <returns></returns>
        public abstract string GetGatewayIdString();

        /// <summary>
        /// Gatewayname (e.g. TBEN-L4-32DXP) beginning to the left
        /// </summary>
        /// <returns></returns>
        public abstract Task<string> GetGatewayIdStringAsync();

        /// <summary>
        /// bootloader ID. String
        /// </summary>
        /// <returns></returns>
        public abstract string GetGatewayBootFunctionIdString();

        /// <summary>
        /// String bootloader id
        /// </summary>
        /// <returns></returns>
        public abstract Task<string> GetGatewayBootFunctionIdStringAsync();

        /// <summary>
        /// bootloader version information
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetGatewayBootVersion();

        /// <summary>
        /// bootloader version information
        /// </summary>
        /// <returns></returns>
        public abstract Task<byte[]> GetGatewayBootVersionAsync();

        /// <summary>
        /// station address. this address will be used from the gateway to identify it in tcp ip network
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetStationAddress();

        /// <summary>
        /// station address. this address will be used from the gateway to identify it in tcp ip network
        /// </summary>
        /// <returns></returns>
        public abstract Task<byte[]> GetStationAddressAsync();

        /// <summary>
        /// set the station address in tcp/ip network
        /// </summary>
        /// <param name="aAddress"></param>
        public abstract void SetStationAddress(byte[] aAddress);

        /// <summary>
        /// set the station address in tcp/ip network
        /// </summary>
        /// <param name="aAddress"></param>
        public abstract Task SetStationAddressAsync(byte[] aAddress);

        public abstract uint GetGatewayId();

        public abstract Task<uint> GetGatewayIdAsync();

        /// <summary>
        /// kernel SW version
        /// </summary>
        /// <returns>"Rev.xy"</returns>
        public abstract string GetGatewayVersionString();

        /// <summary>
        /// kernel SW version
        /// </summary>
        /// <returns>"Rev.xy"</returns>
        public abstract Task<string> GetGatewayVersionStringAsync();

        /// <summary>
        /// reads from the gateway and returns a list with the errors, the
        /// gateway has detected and saved.
        /// </summary>
        /// <returns></returns>
        public abstract IEnumerable<MtxpGatewayError> GetGatewayErrorList();

        /// <summary>
        /// reads from the gateway and returns a list with the errors, the
        /// gateway has detected and saved.
        /// </summary>
        /// <returns></returns>
        public abstract Task<IEnumerable<MtxpGatewayError>> GetGatewayErrorListAsync();

        /// <summary>
        /// ProcessInData of gateway
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetProcessInData();

        /// <summary>
        /// ProcessInData of gateway
        /// </summary>
        /// <returns></returns>
        public abstract Task<byte[]> GetProcessInDataAsync();

        /// <summary>
        /// ProcessOutData of gateway
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetProcessOutData();

        /// <summary>
        /// ProcessOutData of gateway
        /// </summary>
        /// <returns></returns>
        public abstract Task<byte[]> GetProcessOutDataAsync();

        /// <summary>
        /// ParameterData of gateway
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetParameterData();

        /// <summary>
        /// ParameterData of gateway
        /// </summary>
        /// <returns></returns>
        public abstract Task<byte[]> GetParameterDataAsync();

        /// <summary>
        /// sets the process out data bytes. this bytes will be send to modules
        /// </summary>
        /// <param name="aParam"></param>
        public abstract void SetProcessOutData(byte[] aParam);

        /// <summary>
        /// sets the process out data bytes. this bytes will be send to modules
        /// </summary>
        /// <param name="aParam"></param>
        public abstract Task SetProcessOutDataAsync(byte[] aParam);

        /// <summary>
        /// set the Parameter data for modules. modules can change their
        /// behaviour if param is changed
        /// </summary>
        /// <param name="aParam"></param>
        public abstract void SetParameterData(byte[] aParam);

        /// <summary>
        /// set the Parameter data for modules. modules can change their
        /// behaviour if param is changed
        /// </summary>
        /// <param name="aParam"></param>
        public abstract Task SetParameterDataAsync(byte[] aParam);

        /// <summary>
        /// Diagnose Data of the gateway and all modules as they are
        /// presented in mtxp protocol
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetDiagData();

        /// <summary>
        /// Diagnose Data of the gateway and all modules as they are
        /// presented in mtxp protocol
        /// </summary>
        /// <returns></returns>
        public abstract Task<byte[]> GetDiagDataAsync();

        /// <summary>
        /// get the operation mode from the gateway.
        /// gateway can detect, if wire breaks connected sensors. in startup
        /// state it is enabled, can be disabled by set operation mode
        /// </summary>
        /// <returns></returns>
        public abstract byte GetGatewayOperationMode();

        /// <summary>
        /// Liest den wert aus. In Starcup zustand ist er immer auf enable
        /// kann auch disabled gesetzt werden.enabled bedeutet, dass der
        /// gateway kabelbruch von sensoren erkennen kann
        /// </summary>
        /// <returns></returns>
        public abstract Task<byte> GetGatewayOperationModeAsync();

        /// <summary>
        /// set the operation mode of gateway.
        /// gateway can detect, if wire breaks connected sensors. in startup
        /// state it is enabled, can be disabled by set operation mode
        /// </summary>
        /// <param name="aMode"></param>
        public abstract void SetGatewayOperationMode(byte aMode);

        /// <summary>
        /// set the operation mode of gateway.
        /// gateway can detect, if wire breaks connected sensors. in startup
        /// state it is enabled, can be disabled by this function
        /// </summary>
        /// <param name="aMode"></param>
        public abstract Task SetGatewayOperationModeAsync(byte aMode);

        /// <summary>
        /// hardware reset of the gateway
        /// </summary>
        public abstract void ExecHardwareReset();

        /// <summary>
        /// hardware reset of the gateway
        /// </summary>
        public abstract Task ExecHardwareResetAsync();

        public abstract uint GetGatewayTime();

        public abstract Task<uint> GetGatewayTimeAsync();

        public abstract byte[] GetModuleSWRev();

        public abstract Task<byte[]> GetModuleSWRevAsync();

        public abstract byte[] GetModuleTyp();

        public abstract Task<byte[]> GetModuleTypAsync();

        /// <summary>
        /// This function returns the version number
        /// read out from the gateway linux kernel.
        /// this is important, because profinet will only work with versions
        /// 1.9.0 and above. not available for all gateways!
        /// </summary>
        /// <remarks>This function does not communicate with the gateway and picks the needed information from a
        /// private member struct. Then there is no need to call it asynchronous. </remarks>
        /// <returns></returns>
        public abstract Version GetArgeeKernelVersion();

        public abstract string GetProfinetName();

        public abstract void SetProfinetName(string aProfinetName);

        public abstract Task<string> GetProfinetNameAsync();

        public abstract Task SetProfinetNameAsync(string aProfinetName);

        /// <summary>
        /// returns if the dhcp client has an active dhcp connection.
        /// </summary>
        /// <returns></returns>
        public abstract bool GetDhcpClientIsActive();

        public abstract void SetArgeeLockbit(bool aLockBit);

        public abstract bool GetArgeeLockbit();

        public abstract string GetArgeeTitle();

        /// <summary>
        /// enables the gateway admin mode,
        /// normally it is not needed. a general password is used
        /// </summary>
        /// <param name="aPassword"></param>
        public abstract void EnterPrivilegedMode(string aPassword);

        /// <summary>
        /// enables the gateway admin mode.
        /// normally it is not needed. a general password is used and the
        /// clientdescription is filled with some information.
        /// </summary>
        /// <param name="aClientDescription"></param>
        public abstract Task EnterPrivilegedModeAsync(string aClientDescription);

        public abstract string GetPrivilegedName();

        public abstract Task<string> GetPrivilegedNameAsync();

        public abstract byte[] DoService(MtxpServiceId aService, byte[] aParameter);

        public abstract Task<byte[]> DoServiceAsync(MtxpServiceId aService, byte[] aParameter);

        public abstract Task DownloadImageStartAsync(int aAdress, uint aLength, byte[] aPrefix = null);

        public abstract Task DownloadImageBlockAsync(byte[] aBlock);

        public abstract Task DownloadImageEndAsync();

        public abstract byte[] GetObj(uint uid, ushort instance, ushort count);

        public abstract Task<byte[]> GetObjAsync(uint uid, ushort instance, ushort count);

        public abstract void SetObj(uint uid, ushort instance, byte[] data);

        public abstract Task SetObjAsync(uint uid, ushort instance, byte[] data);

        public abstract void WriteRawBlock(byte[] aBuffer);

        public abstract Task WriteRawBlockAsync(byte[] aBuffer);

        public abstract byte[] ReadRawBlock(int count);

        public abstract Task<byte[]> ReadRawBlockAsync(int count);

        public abstract void SetBaudrateIndex(MtxpSupportedBaudrateIndex aBaudrateIndex);

        public abstract Task SetBaudrateIndexAsync(MtxpSupportedBaudrateIndex aBaudrateIndex);

        public abstract MtxpFrame SendAndReceiveMtxpFrame(MtxpFrame aInputMtxpFrame, bool aCheckFlag = true);

        public abstract Task<MtxpFrame> SendAndReceiveMtxpFrameAsync(MtxpFrame aInputMtxpFrame, bool aCheckFlag = true);

        #endregion
    }
}
