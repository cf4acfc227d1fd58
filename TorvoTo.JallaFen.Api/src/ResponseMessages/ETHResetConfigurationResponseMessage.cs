namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a Reset ETH Configuration command response
    /// </summary>
    public class ETHResetConfigurationResponseMessage : ResponseMessage
    {
    }
}
