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
        kernelConnect,
        kernelNoConnection,
        DeviceConnect,
        deviceNoConnection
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
