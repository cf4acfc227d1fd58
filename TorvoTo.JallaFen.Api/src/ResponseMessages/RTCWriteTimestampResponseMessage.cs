namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a RTC Write Timestamp send
    /// </summary>
    public class RTCWriteTimestampResponseMessage : ResponseMessage
    {
    }
}
