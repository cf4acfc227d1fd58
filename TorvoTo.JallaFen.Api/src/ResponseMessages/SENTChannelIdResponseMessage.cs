using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// The base for all response messages that relate to a SENT Channel Id
    /// </summary>
    public abstract class SENTChannelIdResponseMessage : ResponseMessage
    {
        /// <summary>
        /// The response message's corresponding SENT Channel ID.
        /// </summary>
        public ChannelId ChannelId { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            // GetMaskedData with 7 is applied to the first byte; an empty reply throws before
            // ChannelId is set.
            ChannelId = (ChannelId)Utils.Extensions.GetMaskedData(Data[0], 7);
        }
    }
}
