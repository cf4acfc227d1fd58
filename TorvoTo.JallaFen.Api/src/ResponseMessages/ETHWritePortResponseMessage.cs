namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a ETH Write Port command response
    /// </summary>
    public class ETHWritePortResponseMessage : ResponseMessage
    {
    }
}
