using System.ComponentModel;

namespace Brarivik.Protocols.Mtxp.Connector.Enums
{
    /// <summary>
    /// Adapter error codes all lie above 0x10000, separate from the byte-sized device status codes.
    /// </summary>
    public enum MtxpComErrorCodes
    {
        defaultErrorCode = 0x10000,
        /// <summary>
        /// interner Fehler: Versuch eine Schnittstelle zu öffnen, die bereit geöffnet ist
        /// </summary>
        COM_PORT_IS_OPEN = 0x10010,
        /// <summary>
        /// interner Fehler: falsche Schnittstellennummer
        /// </summary>
        COM_PORT_NO_IS_WRONG = 0x10011,
        /// <summary>
        /// interner Fehler: Schnittstelle konnte nicht geöffnet werden
        /// </summary>
        COM_PORT_CANT_OPEN = 0x10012,
        /// <summary>
        /// interner Fehler: falsche Baudrate
        /// </summary>
        COM_PORT_WRONG_BAUDRATE = 0x10013,
        /// <summary>
        /// interner Fehler: Schnittstellenparameter nicht gesetzt
        /// </summary>
        COM_PORT_PARA_NOT_SET = 0x10014,
        /// <summary>
        /// interner Fehler: Schnittstelle kann nicht geschlossen werden
        /// </summary>
        COM_PORT_CANT_COLSE = 0x10015,
        /// <summary>
        /// interner Fehler: Die angefragte Schnittstelle ist nicht offen
        /// </summary>
        COM_PORT_NOT_EXISTS = 0x10016,
        /// <summary>
        /// Raised when the TCP polling wait runs out of retries.
        /// </summary>
        COM_READ_AGAIN = 0x10100,
        /// <summary>
        /// interner Fehler: falsche Bytezahl
        /// </summary>
        COM_PORT_WORNG_NUM_OF_BYTES = 0x10020,
        /// <summary>
        /// interner Fehler: Schnittstelle kann nicht gelesen werden
        /// </summary>
        COM_PORT_CANT_READ = 0x10021,
        /// <summary>
        /// interner Fehler: falsche Bytezahl
        /// </summary>
        COM_PORT_WRONG_NUM_OF_BYTES = 0x10030,
        /// <summary>
        /// interner Fehler: Schnittstelle kann nicht beschrieben werden
        /// </summary>
        COM_PORT_CANT_WRITE = 0x10031,
        /// <summary>
        /// interner Fehler: Crc Prüfung durch die FBI-Berechnung nicht bestanden
        /// </summary>
        INTERNAL_ERROR_CRC_CHECK_FAILURE = 0x10040,
        /// <summary>
        /// Gateway antwortet nicht/ nicht erreichbar
        /// </summary>
        COM_PORT_NO_GATEWAY_RESPONSE = 0x10050,
        /// <summary>
        /// Startcode ungleich HEADER_COMMAND bzw. HEADER_RESPONSE,
        /// im Gateway-Response
        /// </summary>
        COM_PORT_STARTCODE_INCORRECT = 0x10051,
        /// <summary>
        /// TCP-Socket nicht erreichbar
        /// </summary>
        COM_WSAECONNABORTED = 0x10053,
        /// <summary>
        /// Fehler in der Schnittstelle zum Modul: Manufakturer-Id fehlerhaft.
        /// </summary>
        INCORRECT_MANUFACTUR_ID = 0x10060,
        /// <summary>
        /// Fehler in der Schnittstelle zum Modul: unbekannte Commando-Id
        /// </summary>
        INCORRECT_COMMAND_ID = 0x10061,

        PRIVILEGED_MODE_REJECTED = 0x10070,
        PRIVILEGED_MODE_UNKNOWN = 0x10071,
        DOWNLOAD_IMAGE_ABORTED = 0x10072,
        /// <summary>
        /// The device did not answer a stream request in time.
        /// </summary>
        ConnectorDeviceTimeoutError = 0x10080,
        Common = ConnectorDeviceTimeoutError,
    }

    /// <summary>
    /// Device status values; those from 0x80 up relate to XMA state.
    /// </summary>
    public enum MtxpErrorCode : byte
    {
        XASYS_DEVSTAT_RESET = 0x01,
        XASYS_DEVSTAT_DURATION_OVERFLOW = 0x02,
        XASYS_DEVSTAT_FORCE_MODE_ENTERED = 0x03,
        XASYS_DEVSTAT_FORCE_MODE_LEFT = 0x04,
        XASYS_DEVSTAT_INVALID_STATION_ADDRESS = 0x05,
        XASYS_DEVSTAT_MODULE_MISSING = 0x06,
        XASYS_DEVSTAT_MODULE_FOUND = 0x07,
        XASYS_DEVSTAT_MODULES_MISSING = 0x08,
        XASYS_DEVSTAT_MODULES_FOUND = 0x09,

        XASYS_DEVSTAT_XMA_OK = 0x80,
        XASYS_DEVSTAT_XMA_PROGRAMMING_ERROR = 0x81,
        XASYS_DEVSTAT_XMA_SRC_INVALID = 0x83,
        XASYS_DEVSTAT_XMA_TOO_MANY_MODULES = 0x84,
        XASYS_DEVSTAT_XMA_NO_MODULES = 0x85,
        XASYS_DEVSTAT_XMA_ERROR = 0x86,
        XASYS_DEVSTAT_XMA_STOPPED = 0x87,
        XASYS_DEVSTAT_XMA_STARTED = 0x88,
    }

    /// <summary>
    /// MTXP-Services
    /// </summary>
    public enum MtxpServiceId : ulong
    {
        GetModuleIdList = 0x0001,
        GetModuleInputList = 0x0003,
        GetModuleOutputList = 0x0004,
        SetModuleOutputList = 0x0005,
        GetCompleteParamList = 0x0006,
        SetCompleteParamList = 0x0007,
        GetCompleteDiagList = 0x0008,
        GetStatistics = 0x0009,
        ClrStatistics = 0x000A,
        FbiReset = 0x000D,
        FbiStart = 0x000E,
        GetModuleStreamDataSizeList = 0x000F,
        SetModuleStreamSegmentData = 0x0010,
        SetModuleStreamDataPosition = 0x0011,
        GetModuleSwRev = 0x0012,
        GetModuleTyp = 0x0013,
        ClearTrBuffer = 0x0015,
        GetTrBuffer = 0x0016,
        GetGatewayIdString = 0x0100,
        GetGatewayVersion = 0x0101,
        GetGatewayBootFunctionIdString = 0x0102,
        GetGatewayBootVersion = 0x0103,
        GetGatewayErrorList = 0x0104,
        GetGatewayOperatingMode = 0x0105,
        SetGatewayOperatingMode = 0x0106,
        DownloadNewFirmware = 0x0107,
        GetGatewayVersionString = 0x0109,
        ExecHardwareReset = 0x010A,
        GetGatewayId = 0x010B,
        GetGatewayAddress = 0x010C,
        GetGatewayBootId = 0x010D,
        GetGatewayBootVersionString = 0x010E,
        GetGatewayCurrentSystemTime = 0x010F,
        SetGatewayServiceBaudrate = 0x0110,
        SetGatewayAddress=0x0111,

        GetCurrentGwSwitches=0x0112,
        SetGwLeds = 0x0113,
        GetBootFctsHwInfo = 0x0114,
        SetMaxAccessedModuleCount = 0x0115,

        SetStreamData = 0x0048,
        GetStreamData = 0x0049,
        /// <summary>
        /// Excom stream: request (or, with data, write) a record by slot and index; fetch its
        /// answer; cancel what is pending on a slot.
        /// </summary>
        ExcomRead = SetStreamData,
        InitStreamData = SetStreamData,
        ExcomGetStreamData = GetStreamData,
        ExcomReadCancel = 0x004A,
        Delay = ExcomReadCancel,
        GetConfigList = 0x0029,
        SetConfigList = 0x002A,
        WriteConfigList = 0x002B,

        GetFlashingProgress = 0x0123,
        DEVICE_DAMPING = GetFlashingProgress,
        MTXP_SEBL_GET_STATUS = GetFlashingProgress,

        /// <summary>
        /// Restarts the gateway into its bootloader.
        /// </summary>
        STARTBOOTLOADER = 0x0140,
        MTXP_SEBL_TO_BLDR = STARTBOOTLOADER,
        ReBOOT = ExecHardwareReset,
        Reboot = ExecHardwareReset,
        MTXP_SEBL_RESET = ExecHardwareReset,
        /// <summary>
        /// Starts the hex loader: the connection then carries raw Intel-hex records, each answered
        /// by one status character.
        /// </summary>
        HEX_LOADER_START_FW_DOWNLOAD = DownloadNewFirmware,
        MTXP_SEBL_START_FW = DownloadNewFirmware,
        SetUsbBootMode = 0x0142,

        GetSlaveList = 0x0150,
        GetDnParameter = 0x0151,
        SetDnParameter = 0x0152,

        GetGwSupplyVoltages = 0x0116,
        GetGwSupplyCurrents = 0x0117,
        GetGwAdcChannels = 0x0118,
        GetGwSscComm = 0x0119,
        SetGwSscComm=0x011A,

        DownloadImageStart = 0x0120,
        DownloadImage = 0x0121,
        DownloadImageEnd = 0x0122,

        GetGwMacAddress = 0x0125,
        SetGwMacAddress = 0x0126,

        EnterPrivilegedMode = 0x0130,
        GetPrivilegedChannel = 0x0131,
        GetPrivilegedName = 0x0132,

        SrvGwDownloadImageStart = 0x0120,
        SrvGwDownloadImage = 0x0121,
        SrvGwDownloadImageEnd = 0x0122,

        SrvDnetGetEepDnetSerialNumber = 0x0902,
        SrvDnetGetEepToolIdent = 0x0904,
        SrvDnetGetClassInstAttr = 0x0912,
        SrvDnetSetClassInstAttr = 0x0913,

        SrvObjGet = 0x0947,
        SrvObjSet = 0x0948,

        /// <summary>
        /// This value does not fit in the 16-bit Service field of a frame.
        /// </summary>
        ComsrvSetAsync = 0x00010000,
    }

    /// <summary>
    /// The index is the value stored; the Description holds the actual baud rate. Index 5 is out of
    /// numeric order.
    /// </summary>
    public enum MtxpSupportedBaudrateIndex : short
    {
        [Description("9600")] B9600 = 0,
        [Description("19200")] B19200 = 1,
        [Description("38400")] B38400 = 2,
        [Description("57600")] B57600 = 3,
        [Description("115200")] B115200 = 4,
        [Description("12800")] B12800 = 5,
    }

    /// <summary>
    /// Presets in ms (connect/receive/send): Default 2000/2000/2000, Fast 500/500/500,
    /// FirmwareDownload 5000/3000/3000.
    /// </summary>
    public enum MtxpTimings
    {
        Default,
        Fast,
        FirmwareDownload,
        UserDefined,
        /// <summary>
        /// Download with the timeouts passed along, like UserDefined.
        /// </summary>
        Download
    }

    public enum MtxpProxyCommandTypes
    {
        error = 0, // signals Error
        mtxp = 1,  // new mtxp command
        control = 2, // disconnect or change timings
        rawread = 3, // read data
        rawwrite = 4, // write data
    }

    public enum MtxpGomId : uint
    {
        dhcpClientActive = 0x60002,
        factoryParam = 0x1C0010,
        profinetName = 0x2D0001,
        argeeKernelVersion = 0x490000,
        argeeProjectTitle = 0x490011
    }

}
