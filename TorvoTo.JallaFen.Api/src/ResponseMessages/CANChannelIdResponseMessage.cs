using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// The base for all response messages that relate to a CAN Channel Id
    /// </summary>
    public abstract class CANChannelIdResponseMessage : ResponseMessage
    {
        /// <summary>
        /// The CAN ChannelId
        /// </summary>
        public CANChannelId CANChannelId { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            // Unlike the SENT and analogue bases, the whole first byte is cast unmasked, so any
            // byte value becomes a CANChannelId.
            CANChannelId = (CANChannelId)Data[0];
        }
    }
}
