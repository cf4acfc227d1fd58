namespace Brarivik.DeviceService.Base.Model
{
    /// <summary>
    /// Request body of the REST calls: the session id the login gave.
    /// </summary>
    public class SessionIdJson
    {
        public string SessionId { get; set; }
    }
}
