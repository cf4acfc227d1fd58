/*
 * Turns the data bytes of a device error reply into an error code, the id of the request that
 * failed, an optional channel id and a readable description. ExtractValues reads the bytes in
 * order: byte 0 is the code, byte 1 the message id, and byte 2 the channel id, read only for codes
 * that need one. Before each read, CheckDataLength checks the length; if data is too short, it
 * writes a length message to ErrorDescription and extraction stops early. Once the fields are
 * read, a switch on the code builds the final description text.
 */
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.Miscellaneous
{
    using System;

    using TorvoTo.JallaFen.Api.Misc;

    /// <summary>
    /// Response message class that forms the response to any other message,
    /// if an error was encountered.
    /// </summary>
    public class GeneralErrorResponseMessage : ResponseMessage
    {
        /// <summary>
        /// Gets the general error code, that indicated the type of error.
        /// </summary>
        public GeneralErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// Gets the related message id of the request message, that created this error message.
        /// </summary>
        public MessageId RelatedMessageId { get; private set; }

        /// <summary>
        /// Gets the related channel id, if the error code is related to a certain channel.
        /// </summary>
        public ChannelId? RelatedChannelId { get; private set; }

        /// <summary>
        /// Gets the error description.
        /// </summary>
        public string ErrorDescription { get; private set; }

        /// <inheritdoc cref="ExtractValues"/>
        protected override void ExtractValues()
        {
            base.ExtractValues();
            // Byte 0 holds the error code. With empty data, extraction stops here, so
            // ErrorDescription is set and ErrorCode keeps its default.
            if (!CheckDataLength(1)) return;
            this.ErrorCode = (GeneralErrorCode)this.Data[0];
            // A byte with no matching enum member, for example 0xEE, gives the description
            // "General error type code 238 is unknown." and leaves RelatedMessageId unread.
            if (!Enum.IsDefined(typeof(GeneralErrorCode), this.ErrorCode))
            {
                this.ErrorDescription = $"General error type code {(byte)this.ErrorCode} is unknown.";
                return;
            }

            // Byte 1 is read for every known code; if it is missing, RelatedMessageId keeps its
            // default and only the length message is set.
            if (!CheckDataLength(2)) return;
            this.RelatedMessageId = (MessageId)this.Data[1];
            // Only codes marked with ChannelIdRequiredAttribute read byte 2. For the other codes,
            // RelatedChannelId stays null, even though some cases below put it into the text.
            if (this.ErrorCode.HasAttribute<ChannelIdRequiredAttribute>())
            {
                if (!CheckDataLength(3)) return;
                this.RelatedChannelId = (ChannelId)this.Data[2];
            }

            // Shared text holding both the raw number and the enum name. A message id byte of 5
            // gives "5 (" plus the member name, or the number again if no member matches, then
            // ")".
            var relMessageIdText = $"{(byte)this.RelatedMessageId} ({this.RelatedMessageId})";
            switch (this.ErrorCode)
            {
                case GeneralErrorCode.IncorrectEndByte:
                    this.ErrorDescription = "Message " + relMessageIdText + " does not have the end byte of 0xFA.";
                    break;
                case GeneralErrorCode.BadChecksum:
                    this.ErrorDescription = "Message " + relMessageIdText + " checksum is incorrect.";
                    break;
                case GeneralErrorCode.UnknownMessageId:
                    // This case shows only the raw byte, not the enum name, in the description.
                    this.ErrorDescription = $"Message Id '{(byte)this.RelatedMessageId}' is unknown.";
                    break;
                case GeneralErrorCode.IncorrectDataLength:
                    this.ErrorDescription = "Message " + relMessageIdText + " has incorrect data length.";
                    break;
                case GeneralErrorCode.InvalidData:
                    this.ErrorDescription = "Message " + relMessageIdText + " has some invalid data.";
                    break;
                case GeneralErrorCode.ChangeCANConfigurationWithoutLock:
                    this.ErrorDescription = "CAN configuration change message " + relMessageIdText + " received without prior locking.";
                    break;
                case GeneralErrorCode.ConfigurationCouldNotBeSaved:
                    this.ErrorDescription = "CAN configuration change message " + relMessageIdText + " caused internal problem when saving configuration.";
                    break;
                case GeneralErrorCode.TransmissionError:
                    this.ErrorDescription = $"CAN channel transmission error while transmitting message '{relMessageIdText}' on '{this.RelatedChannelId}'";
                    break;
                case GeneralErrorCode.ChannelModeNotCompatible:
                    this.ErrorDescription = $"CAN configuration '{relMessageIdText}' on '{this.RelatedChannelId}' is not compatible with channel mode.";
                    break;
                case GeneralErrorCode.OtherSENTError:
                    this.ErrorDescription = $"SENT sending error while transmitting message '{relMessageIdText}' on '{this.RelatedChannelId}'";
                    break;
                case GeneralErrorCode.ConfigurationError:
                    this.ErrorDescription = "CAN configuration not possible on channel " + this.RelatedChannelId.GetDisplayName();
                    break;
                case GeneralErrorCode.ChannelRunning:
                    this.ErrorDescription = "Configuration not possible where the channel " + this.RelatedChannelId.GetDisplayName() + " is running.";
                    break;
                case GeneralErrorCode.InvalidChannelId:
                    this.ErrorDescription = $"Except for CAN, SENT or ETH type channels all other channel Id's are invalid({this.RelatedChannelId}).";
                    break;
                case GeneralErrorCode.ChannelNotRunning:
                    this.ErrorDescription = "The operation cannot be performed wheen the channel " + this.RelatedChannelId.GetDisplayName() + "is not running.";
                    break;
                case GeneralErrorCode.HardwareFIFOFull:
                    this.ErrorDescription = "It is not possible to add more messages to the channel " + this.RelatedChannelId.GetDisplayName();
                    break;
                // Codes that are in the enum but not listed above get a generic text with the code
                // number and the message id text.
                default:
                    this.ErrorDescription = $"Error code {(byte)this.ErrorCode}. Error message {relMessageIdText}.";
                    break;
            }
        }

        #region Support methods
        /// <summary>
        /// Returns true when Data holds at least requiredLength bytes. On false, it writes a length
        /// message to ErrorDescription and each caller returns at once, so later fields keep their
        /// defaults.
        /// </summary>
        private bool CheckDataLength(int requiredLength)
        {
            if (this.Data.Length >= requiredLength) return true;
            this.ErrorDescription = $"Extracted data length is {requiredLength}, but data array length is {this.Data.Length}.";
            return false;
        }
        #endregion
    }
}
