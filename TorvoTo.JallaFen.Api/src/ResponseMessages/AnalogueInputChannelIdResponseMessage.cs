using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// The base for all response messages that relate to an Analogue Input Channel Id
    /// </summary>
    public abstract class AnalogueInputChannelIdResponseMessage : ResponseMessage
    {
        /// <summary>
        /// The Analogue Input Channel Id
        /// </summary>
        public AnalogueInputChannelId AnalogueInputChannelId { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            // The channel id comes from the first data byte masked by GetMaskedData with 7, so a
            // reply with empty Data throws here.
            AnalogueInputChannelId = (AnalogueInputChannelId)Utils.Extensions.GetMaskedData(Data[0], 7);
        }
    }
}
