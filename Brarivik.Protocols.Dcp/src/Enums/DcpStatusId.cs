/*
 * Numbers DCP outcomes from 0 upward in declaration order, so IdNotSet is 0,
 * IdSendingPackedForScanFailed is 1 and so on. The later entries split name, device type and
 * vendor and device ID input checks into individual reasons. Inserting a member shifts every value
 * after it.
 */
namespace Brarivik.Protocols.Dcp.Enums
{
    public enum DcpStatusId
    {
        IdNotSet = 0x00,
        IdSendingPackedForScanFailed,
        IdSendingPackedToSetIpFailed,
        IdSendingPackedToSetNameFailed,
        IdSendingPackedForWinkFailed,
        IdSendingPackedForFactoryResetFailed,
        IdSettingIpConfigurationFailed,
        IdNetworkCardNotFound,
        IdSettingNameFailed,
        IdFactoryResetFailed,
        IdOpeningNetworkCardFailed,
        IdClosingNetworkCardFailed,
        IdResponseDelayWrongNumberOfBytes,
        IdDestinationMacLength,
        IdSourceMacLength,
        IdNameTooLong,
        IdNameWithInvalidCharacters,
        IdNameWrongFirstCharacter,
        IdNameWrongLastCharacter,
        IdNameWithWrongBeginning,
        IdNameWithNumericStartingLabel,
        IdNameWithTooLongLabel,
        IdNameWithIpFormat,
        IdDeviceTypeTooLong,
        IdVendorIdWrongNumberOfBytes,
        IdDeviceIdWrongNumberOfBytes
    }
}
