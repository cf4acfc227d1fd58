using System.Collections.Generic;

namespace TorvoTo.InterfaceDrivers.Common
{
    /// <summary>
    /// Raised for each frame an interface receives.
    /// </summary>
    public delegate void FrameReceivedDelegate(FrameBase frame);

    /// <summary>
    /// A bus adapter channel: open, connect to the bus, send and receive frames.
    /// </summary>
    public interface IInterface
    {
        event FrameReceivedDelegate FrameReceived;

        string Name { get; }
        bool IsOpen { get; }
        bool IsConnected { get; }
        InterfaceConfigBase Configuration { get; set; }

        InterfaceResult Open();
        InterfaceResult Connect();
        InterfaceResult Disconnect();
        InterfaceResult Close();
        InterfaceResult TransmitFrame(FrameBase frame, bool ignoreWriteSync = false);
    }

    /// <summary>
    /// Lists the interfaces of one driver and loads/unloads the driver.
    /// </summary>
    public interface IInterfaceFactory
    {
        IEnumerable<IInterface> GetInterfaces();
        void Deinitialize();
        void Refresh();
    }

    public enum InterfaceResult
    {
        Ok,
        Error,
        Timeout,
        AlreadyOpen,
        NotOpen,
        NotOpened,
        NotConnected
    }

    public enum BaudRate
    {
        BAUD_10kbit,
        BAUD_50kbit,
        BAUD_100kbit,
        BAUD_125kbit,
        BAUD_250kbit,
        BAUD_500kbit,
        BAUD_1Mbit
    }

    public enum FDType
    {
        ISO,
        NonISO
    }

    /// <summary>
    /// Status code of the driver library; converts to and from the library's own status.
    /// </summary>
    public struct InterfaceError
    {
        public int Code { get; }

        public InterfaceError(int code) => Code = code;

        public static implicit operator InterfaceError(global::Kvaser.CanLib.Canlib.canStatus status) => new InterfaceError((int)status);

        public static implicit operator global::Kvaser.CanLib.Canlib.canStatus(InterfaceError error) => (global::Kvaser.CanLib.Canlib.canStatus)error.Code;

        public override string ToString() => ((global::Kvaser.CanLib.Canlib.canStatus)Code).ToString();
    }
}
