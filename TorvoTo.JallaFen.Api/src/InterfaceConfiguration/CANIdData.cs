/*
 * Observable model of one CAN identifier: the ID, the extended-ID and CAN FD flags, and a
 * bit-rate-switch flag that is kept only when the constructor enables it. Setters raise change
 * notifications through ModelBase.OnPropertyChanged. GetProperties and SetFromProperties copy the
 * values to and from the serializable CANIdProperties form.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration;

public class CANIdData : ModelBase
{
	private uint idValue;

	private bool useExtendedId;

	private bool useCANFD;

	private bool bitRateSwitchValue;

	public uint Id
	{
		get
		{
			return idValue;
		}
		set
		{
			OnPropertyChanged(ref idValue, value, "Id");
		}
	}

	public bool UseExtendedId
	{
		get
		{
			return useExtendedId;
		}
		set
		{
			OnPropertyChanged(ref useExtendedId, value, "UseExtendedId");
		}
	}

	public bool UseCANFD
	{
		get
		{
			return useCANFD;
		}
		set
		{
			OnPropertyChanged(ref useCANFD, value, "UseCANFD");
		}
	}

	public bool BitRateSwitchUsed { get; }

	public bool BitRateSwitch
	{
		get
		{
			return bitRateSwitchValue;
		}
		set
		{
			// When BitRateSwitchUsed is false, the assignment is dropped without notice and the
			// flag stays false. The RX identifier relies on this.
			if (BitRateSwitchUsed)
			{
				OnPropertyChanged(ref bitRateSwitchValue, value, "BitRateSwitch");
			}
		}
	}

	public CANIdData(bool bitRateSwitchUsed)
	{
		idValue = 0u;
		useExtendedId = false;
		useCANFD = false;
		bitRateSwitchValue = false;
		BitRateSwitchUsed = bitRateSwitchUsed;
	}

	public CANConfiguration.CANIdProperties GetProperties()
	{
		// BitRateSwitch is reported as false whenever the feature is disabled, whatever the field
		// holds.
		return new CANConfiguration.CANIdProperties
		{
			Id = Id,
			UseExtendedId = UseExtendedId,
			UseCANFD = UseCANFD,
			BitRateSwitch = (BitRateSwitchUsed && BitRateSwitch)
		};
	}

	public void SetFromProperties(CANConfiguration.CANIdProperties properties)
	{
		Id = properties.Id;
		UseExtendedId = properties.UseExtendedId;
		UseCANFD = properties.UseCANFD;
		// The guard matches the setter's own check, so a stored true is ignored for identifiers
		// without bit-rate switching.
		if (BitRateSwitchUsed)
		{
			BitRateSwitch = properties.BitRateSwitch;
		}
	}
}
