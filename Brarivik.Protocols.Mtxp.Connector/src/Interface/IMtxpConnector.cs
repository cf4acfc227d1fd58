using System;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.FrameConverter;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Brarivik.Protocols.Mtxp.Connector.Interface
{
    /// <summary>
    /// Extends IDisposable, so whoever holds an instance must dispose it when done. Most members
    /// come as a synchronous method and an Async twin that take the same arguments.
    /// </summary>
    public interface IMtxpConnector : IDisposable
    {
        #region Connection Management

        /// <summary>
        /// Connects to the Gateway
        /// </summary>
        void Connect();
        /// <summary>
        /// Disconnects from the Gateway
        /// </summary>
        void Disconnect();
        /// <summary>
        /// Change timeout/delays
        /// </summary>
        /// <param name="writeTimeout">Write timeout in ms</param>
        /// <param name="readTimeout">Read timeout in ms</param>
        /// <param name="connectTimeout">Connection timeout in ms</param>
        /// <param name="timingSetting"> Switch between default and extend timings </param>
        void ChangeTimings(MtxpTimings timingSetting = MtxpTimings.Default, int readTimeout = -1, int writeTimeout = -1, int connectTimeout = -1);

        /// <summary>
        /// Calling with no argument passes false, so SwitchAsyncMode() never turns async mode on;
        /// pass true explicitly to enable it.
        /// </summary>
        void SwitchAsyncMode(bool inAsyncMode = false);

        #endregion Connection Management

        #region Process/Parameter Data

        /// <summary>
        /// Read In-Data
        /// </summary>
        /// <returns>Data</returns>
        byte[] GetProcessInData();
        /// <summary>
        /// Async Read In-Data
        /// </summary>
        /// <returns>Task(Data)</returns>
        Task<byte[]> GetProcessInDataAsync();

        /// <summary>
        /// Read Out-Data
        /// </summary>
        /// <returns>Data</returns>
        byte[] GetProcessOutData();
        /// <summary>
        /// Async Read Out-Data
        /// </summary>
        /// <returns>Task(Data)</returns>
        Task<byte[]> GetProcessOutDataAsync();

        /// <summary>
        /// Get Parameter-Data
        /// </summary>
        /// <returns> Data </returns>
        byte[] GetParameterData();
        /// <summary>
        /// Async Get Parameter-Data
        /// </summary>
        /// <returns> Task(Data) </returns>
        Task<byte[]> GetParameterDataAsync();

        /// <summary>
        /// Set  Out-Data
        /// </summary>
        /// <param name="aParam">Output-parameter</param>
        void SetProcessOutData(byte[] aParam);
        /// <summary>
        /// Async Set  Out-Data
        /// </summary>
        /// <param name="aParam">Output-parameter</param>
        Task SetProcessOutDataAsync(byte[] aParam);

        /// <summary>
        ///Set Parameter-Data 
        /// </summary>
        /// <param name="aParam">Parameter data</param>
        void SetParameterData(byte[] aParam);
        /// <summary>
        /// Async ,Set Parameter-Data 
        /// </summary>
        /// <param name="aParam">Parameter data</param>
        Task SetParameterDataAsync(byte[] aParam);

        #endregion Process/Parameter Data

        #region Diagnostic

        /// <summary>
        /// Read Gateway-Diagnostic Data
        /// </summary>
        byte[] GetDiagData();
        /// <summary>
        /// Async Read Gateway-Diagnostic Data
        /// </summary>
        Task<byte[]> GetDiagDataAsync();

        #endregion Diagnostic
        #region Module

        /// <summary>
        /// Read Module-List
        /// </summary>
        IList<uint> GetModuleList();
        /// <summary>
        /// Async Read Module-List
        /// </summary>
        Task<IList<uint>> GetModuleListAsync();

        /// <summary>
        /// Read Gateway version
        /// </summary>
        byte[] GetGatewayVersion();
        /// <summary>
        /// Async Read Gateway version
        /// </summary>
        Task<byte[]> GetGatewayVersionAsync();

        /// <summary>
        /// Read Gateway-Id
        /// </summary>
        string GetGatewayIdString();
        /// <summary>
        /// Async Read Gateway-Id
        /// </summary>
        Task<string> GetGatewayIdStringAsync();

        /// <summary>
        /// Read Boot-loader
        /// </summary>
        string GetGatewayBootFunctionIdString();
        /// <summary>
        /// Async Read Boot-loader
        /// </summary>
        Task<string> GetGatewayBootFunctionIdStringAsync();

        /// <summary>
        /// Read Gateway boot-version
        /// </summary>
        byte[] GetGatewayBootVersion();
        /// <summary>
        /// Async Read Gateway boot-version
        /// </summary>
        Task<byte[]> GetGatewayBootVersionAsync();

        /// <summary>
        /// Reads the Station Adress 
        /// </summary>
        byte[] GetStationAddress();
        /// <summary>
        /// Reads the Station Adress 
        /// </summary>
        Task<byte[]> GetStationAddressAsync();


        /// <summary>
        /// Sets the IP address of the gateway
        /// </summary>
        void SetStationAddress(byte[] aAddress);
        /// <summary>
        /// Async , Sets the IP address of the gateway
        /// </summary>
        Task SetStationAddressAsync(byte[] aAddress);

        #endregion

        #region Gateway UID's

        /// <summary>
        /// Read Gateway Id
        /// </summary>
        /// <returns>Gateway id</returns>
        uint GetGatewayId();
        /// <summary>
        /// Async, Read Gateway Id
        /// </summary>
        /// <returns>Task(Gateway id)</returns>
        Task<uint> GetGatewayIdAsync();

        /// <summary>
        /// Read Gateway version
        /// </summary>
        /// <returns>Version as String</returns>
        string GetGatewayVersionString();
        /// <summary>
        /// Async Read Gateway version
        /// </summary>
        /// <returns>Task(Version as String)</returns>
        Task<string> GetGatewayVersionStringAsync();

        /// <summary>
        /// Read Gateway error-List
        /// </summary>
        /// <returns>list containing the gateway errors</returns>
        IEnumerable<MtxpGatewayError> GetGatewayErrorList();
        /// <summary>
        /// Async Read Gateway error-List
        /// </summary>
        /// <returns>list containing the gateway errors</returns>
        Task<IEnumerable<MtxpGatewayError>> GetGatewayErrorListAsync();

        /// <summary>
        /// Read the Gateway-operation-mode
        /// </summary>
        /// <returns> byte </returns>
        byte GetGatewayOperationMode();
        /// <summary>
        /// Async Read the Gateway-operation-mode
        /// </summary>
        /// <returns> byte </returns>
        Task<byte> GetGatewayOperationModeAsync();

        /// <summary>
        /// Set the Gateway-operation-mode
        /// </summary>
        /// <param name="aMode"> byte </param>
        void SetGatewayOperationMode(byte aMode);
        /// <summary>
        /// Async Set the Gateway-operation-mode
        /// </summary>
        /// <param name="aMode">byte </param>
        Task SetGatewayOperationModeAsync(byte aMode);


        /// <summary>
        /// Restarts the gateway
        /// </summary>
        void ExecHardwareReset();
        /// <summary>
        /// Async, Restarts the gateway
        /// </summary>
        Task ExecHardwareResetAsync();

        /// <summary>
        /// Read Gateway-Time
        /// </summary>
        /// <returns> Gateway time as int </returns>
        uint GetGatewayTime();
        /// <summary>
        /// Async, Read Gateway-Time
        /// </summary>
        /// <returns> Task(Gateway time as int) </returns>
        Task<uint> GetGatewayTimeAsync();

        /// <summary>
        /// Gets the Connector version
        /// </summary>
        string GetVersion();
        #endregion Gateway UID's

        #region Argee UID's

        /// <summary>
        /// Read Argee-SWRevision
        /// </summary>
        /// <returns> raw data </returns>
        byte[] GetModuleSWRev();
        /// <summary>
        /// Async Read Argee-SWRevision
        /// </summary>
        /// <returns> raw data </returns> 
        Task<byte[]> GetModuleSWRevAsync();

        /// <summary>
        /// Read Argee-Typ
        /// </summary>
        /// <returns> raw data </returns>
        byte[] GetModuleTyp();
        /// <summary>
        /// Async Read Argee-Typ
        /// </summary>
        Task<byte[]> GetModuleTypAsync();

        /// <summary>
        /// Read Argee-Kernel version
        /// </summary>
        /// <returns> Version</returns>
        System.Version GetArgeeKernelVersion();

        /// <summary>
        /// Reading and writing the Profinet name both come as sync and async pairs.
        /// </summary>
        string GetProfinetName();
        /// <summary>
        /// Async form of GetProfinetName.
        /// </summary>
        Task<string> GetProfinetNameAsync();

        /// <summary>
        /// Write counterpart of GetProfinetName; the name is passed as a string, not as raw bytes.
        /// </summary>
        void SetProfinetName(string aProfinetName);
        /// <summary>
        /// Async form of SetProfinetName.
        /// </summary>
        Task SetProfinetNameAsync(string aProfinetName);

        /// <summary>
        /// Only a synchronous form is declared for this query.
        /// </summary>
        bool GetDhcpClientIsActive();

        /// <summary>
        /// Sets the flag for setting locked or unlocked
        /// </summary>
        void SetArgeeLockbit(bool aLockBit);
        /// <summary>
        /// Read counterpart of SetArgeeLockbit; neither has an async form.
        /// </summary>
        bool GetArgeeLockbit();

        /// <summary>
        /// Retrieves the title string
        /// </summary>
        string GetArgeeTitle();

        /// <summary>
        /// With command "Request Privileged Mode" more extended commands are allowed (Read/write Expert Settings eg.)
        /// </summary>
        void EnterPrivilegedMode(string aClientDescription);
        /// <summary>
        /// With command "Request Privileged Mode" more extended commands are allowed (Read/write Expert Settings eg.)
        /// </summary>
        Task EnterPrivilegedModeAsync(string aClientDescription);

        /// <summary>
        /// Retrieves the privileged client name, that is currently privileged
        /// </summary>
        string GetPrivilegedName();
        /// <summary>
        /// Retrieves the privileged client name, that is currently privileged
        /// </summary>
        Task<string> GetPrivilegedNameAsync();


        /// <summary>
        /// Executes z service (e.g. Webserver reset).
        /// </summary>
        /// <param name="aService">Service to be executed.</param>
        /// <param name="aParameter">Parameter needed to execute this service</param>
        byte[] DoService(MtxpServiceId aService, byte[] aParameter);
        /// <summary>
        /// Executes z service (e.g. Webserver reset).
        /// </summary>
        /// <param name="aService">Service to be executed.</param>
        /// <param name="aParameter">Parameter needed to execute this service</param>
        Task<byte[]> DoServiceAsync(MtxpServiceId aService, byte[] aParameter);
        #endregion

        /// <summary>
        /// The image download is declared only in async form, so synchronous callers must wait on
        /// the returned tasks. aPrefix defaults to null, so implementations must accept a call made
        /// without a prefix. aAdress is a signed int while aLength is a uint, so the two accept
        /// different value ranges.
        /// </summary>
        Task DownloadImageStartAsync(int aAdress, uint aLength, byte[] aPrefix = null);
        /// <summary>
        /// Belongs to the sequence opened by DownloadImageStartAsync and closed by
        /// DownloadImageEndAsync; the block is passed as a plain byte array with no offset or
        /// length.
        /// </summary>
        Task DownloadImageBlockAsync(byte[] aBlock);
        /// <summary>
        /// Closes the download sequence; like the start and block calls, it has no synchronous
        /// form.
        /// </summary>
        Task DownloadImageEndAsync();

        /// <summary>
        /// Obj-Functionality
        /// </summary>
        /// <param name="uid"> id </param>
        /// <param name="instance"> module instance </param>
        /// <param name="count"> index offset </param>
        byte[] GetObj(uint uid, ushort instance, ushort count);
        /// <summary>
        /// Async Obj-Functionality
        /// </summary>
        /// <param name="uid"> id </param>
        /// <param name="instance"> module instance </param>
        /// <param name="count"> index offset </param>
        Task<byte[]> GetObjAsync(uint uid, ushort instance, ushort count);


        /// <summary>
        /// Unlike GetObj there is no count argument, so the length of data is the only size the
        /// call receives.
        /// </summary>
        void SetObj(uint uid, ushort instance, byte[] data);
        /// <summary>
        /// Async form of SetObj with the same arguments.
        /// </summary>
        Task SetObjAsync(uint uid, ushort instance, byte[] data);
        /// <summary>
        /// Takes a plain byte buffer, unlike SendAndReceiveMtxpFrame, which takes an MtxpFrame. The
        /// method returns nothing, so any data coming back must be fetched by a separate read such
        /// as ReadRawBlock.
        /// </summary>
        void WriteRawBlock(byte[] aBuffer);
        /// <summary>
        /// Async form of WriteRawBlock; the task carries no result.
        /// </summary>
        Task WriteRawBlockAsync(byte[] aBuffer);
        /// <summary>
        /// count defaults to 0, so ReadRawBlock() passes 0; the contract does not fix what a count
        /// of 0 reads, so each implementation defines it.
        /// </summary>
        byte[] ReadRawBlock(int count = 0);
        /// <summary>
        /// Same default as ReadRawBlock: omitting count passes 0.
        /// </summary>
        Task<byte[]> ReadRawBlockAsync(int count = 0);

        /// <summary>
        /// Sets The Baudrate of the Configurator
        /// </summary>
        /// <param name="aBaudrateIndex"> 0-Auto 1-9600 2-19200 3-38400 4-57600 5-115200 6-user </param>
        void SetBaudrateIndex(MtxpSupportedBaudrateIndex aBaudrateIndex);
        /// <summary>
        /// Async form of SetBaudrateIndex; it takes the same enum index, not a baud value.
        /// </summary>
        Task SetBaudrateIndexAsync(MtxpSupportedBaudrateIndex aBaudrateIndex);

        /// <summary>
        /// SendAndReceive method
        /// </summary>
        /// <param name="aInputMtxpFrame"> frame to convert </param>
        MtxpFrame SendAndReceiveMtxpFrame(MtxpFrame aInputMtxpFrame, bool aCheckFlag = true);
        /// <summary>
        /// Async SendAndReceive method
        /// </summary>
        /// <param name="aInputMtxpFrame"> frame to convert </param>
        /// <returns> Task( MtxpFrame ) </returns>
        Task<MtxpFrame> SendAndReceiveMtxpFrameAsync(MtxpFrame aInputMtxpFrame, bool aCheckFlag = true);
    }
}
