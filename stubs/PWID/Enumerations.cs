// Stand-in for the enumerations of the frame application's PWID library (not served): only the values the add-in base classes use.
namespace PWID.Enumerations
{
    public enum PACTwareEnumObjectTyp
    {
        PACTwareEnumObjectNone
    }

    public enum PACTwareEnumNodeOnlineState
    {
        NotApplicable,
        Offline,
        Online,
        ProxyConnected,
        DeviceConnect,
        deviceNoConnection,
        // Other names of the frame's connected and disconnected states; some actions of the add-in read these.
        kernelConnect = Online,
        kernelNoConnection = Offline
    }

    public enum PACTwareEnumSaveMode
    {
        NoFile,
        Silent
    }

    public enum PACTwareEnumUserinterfaceType
    {
        Parameter
    }
}
