namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// Result of checking a firmware file against a gateway: the status and the reason code.
    /// </summary>
    public class FirmwareValidationResult
    {
        public FirmwareValidationResult(ValidationStatus status, Messages messages)
        {
            Status = status;
            Messages = messages;
        }

        public ValidationStatus Status { get; }

        public Messages Messages { get; }
    }

    public class ValidFirmwareValidationResult : FirmwareValidationResult
    {
        public ValidFirmwareValidationResult() : base(ValidationStatus.Valid, Messages.None)
        {
        }
    }

    public class InvalidFirmwareValidationResult : FirmwareValidationResult
    {
        public InvalidFirmwareValidationResult(Messages messages) : base(ValidationStatus.Invalid, messages)
        {
        }
    }
}
