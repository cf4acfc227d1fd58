namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a ETH Write Default Gateway command response
    /// </summary>
    public class ETHWriteDefaultGatewayResponseMessage : ResponseMessage
    {
    }
}
