namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a ETH Write IP Address command response
    /// </summary>
    public class ETHWriteIPAddressResponseMessage : ResponseMessage
    {
    }
}
