using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// The base for all response messages that relate to an Analogue Output Channel Id
    /// </summary>
    public abstract class AnalogueOutputChannelIdResponseMessage : ResponseMessage
    {
        /// <summary>
        /// The Analogue Output Channel Id
        /// </summary>
        public AnalogueOutputChannelId AnalogueOutputChannelId { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            // The channel id is the first data byte masked by GetMaskedData with 7; replies
            // carrying no data bytes throw an index exception.
            AnalogueOutputChannelId = (AnalogueOutputChannelId)Utils.Extensions.GetMaskedData(Data[0], 7);
        }
    }
}
