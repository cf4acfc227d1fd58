namespace Brarivik.DeviceService.Base.Model
{
    /// <summary>
    /// Level of a LogString line of the services and controllers.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }
}
