namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a ETH Write Configuration command response
    /// </summary>
    public class ETHWriteConfigurationResponseMessage : ResponseMessage
    {
    }
}
