namespace Brarivik.Fdt2.RfidDtm.Ui
{
    /// <summary>
    /// Buttons of the RFID test screen; the upper-case names are the older names of the same buttons.
    /// </summary>
    public enum ERfidBasicButton
    {
        ReadTagMemory,
        READ_TAG_MEMORY = ReadTagMemory,
        WriteTagMemory,
        WRITE_TAG_MEMORY = WriteTagMemory,
        WriteTagMemoryIncrement,
        WRITE_INCREMENT_TAG_MEMORY = WriteTagMemoryIncrement,
        WriteTagMemoryDecrement,
        WRITE_DECREMENT_TAG_MEMORY = WriteTagMemoryDecrement,
        PasswordAccess,
        PollTag,
        PollAllTags,
        ClearPolledTagsFromReader,
        StartStopHfDiagnosis,
        StartStopContinousReadingCommonValues,
        ReadDeviceInformationsCommonValues,
        SwitchToPollOrReportMode,
        TriggerStartStop,
        FactoryReset,
        PowerReset,
        ReaderStatusReset,
        ConfigureTagContentToTransmit,
        PowerButton = StartStopContinousReadingCommonValues
    }

    /// <summary>
    /// Property of a button; BUTTON_CONNECTED is the older name of IsEnabled.
    /// </summary>
    public enum ERfidBasicButtonProperty
    {
        IsEnabled,
        BUTTON_CONNECTED = IsEnabled,
        IsChecked
    }

    /// <summary>
    /// Kind of a log line; ERROR and WARN are the older names.
    /// </summary>
    public enum ELogType
    {
        Information,
        Success,
        Warning,
        WARN = Warning,
        Error,
        ERROR = Error,
        SentData,
        ReceivedData
    }

    /// <summary>
    /// Memory location of a tag; the MEMORY_LOCATION_* names are the older names (bank 0: reserved,
    /// bank 1: UII/EPC, bank 2: TID, bank 3: user).
    /// </summary>
    public enum EIcMemoryLocation
    {
        KillPassword,
        MEMORY_LOCATION_MEMORY = KillPassword,
        AccessPassword,
        MEMORY_LOCATION_RESERVED = AccessPassword,
        ProtocolControlPc,
        MEMORY_LOCATION_ECP = ProtocolControlPc,
        EpcAndUid,
        MEMORY_LOCATION_UII = EpcAndUid,
        TidMemory,
        MEMORY_LOCATION_TID = TidMemory,
        UserMemory,
        MEMORY_LOCATION_USER = UserMemory
    }

    /// <summary>
    /// DeBus commands of the reader the test screen uses.
    /// </summary>
    public enum Command
    {
        SwitchToBootloader = 1,
        ReadDeviceInformation = 2,
        GetReaderStatus = 13,
        ReadTag = 0x83,
        TagAccess = 0x88,
        StartDebusLogging = 0xFF
    }

    /// <summary>
    /// Error numbers the bootloader answers firmware lines with.
    /// </summary>
    public enum ERecoveryException
    {
        InvaldAddr = 0x2F,
        OutOfRange = 0x34
    }

    public static class Constants
    {
        /// <summary>Time in ms to wait for the answer to a data message.</summary>
        public const int SEND_DATA_TIMEOUT = 5000;
    }

    public enum ELanguageCode
    {
        LNG_GERMAN = 7,
        LNG_ENGLISH = 9
    }
}

namespace Brarivik.Fdt2.RfidDtm.Ui.Models
{
    public enum ERfidBasicCommandAction
    {
        Custom,
        TriggerStartStop,
        PollSelected,
        PollAll,
        Flush,
        GroupTagList,
        ClearTagList,
        ExportToExcel,
        TransponderPersonalization,
        PasswordAccess,
        ReadTagMemory,
        WriteTagMemory,
        IncrementWriteTagMemory,
        DecrementWriteTagMemory,
        ReaderGetStatus,
        ReaderGetVersion,
        ReaderPowerReset,
        ReaderResetStatus,
        ReaderFactoryReset,
        SwitchModeReportOrPolling,
        StartStopHfDiagnosis,
        StartStopDebusLogging,
        ExportDebusLogToExcel,
        DtmHelp,
        ReadDeviceInformationsFirmwareUpdate,
        UpdateRfidFirmware,
        SelectUhfFirmwareFile,
        ResetDockingUiAndGridLayout,
        SaveDockingAndGridLayout,
        ReadDeviceInformationsCommonValues,
        StartStopContinousReadingCommonValues
    }

    public enum ERfidItemType
    {
        Button,
        CheckButton,
        Seperator,
        SubButton,
        SubCheckButton
    }
}
