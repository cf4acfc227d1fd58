/*
 * Models one analogue output channel with its output limits, multiplier and forced-voltage state,
 * on top of the bound channel, nibble order, start bit, bit length and offset it inherits from
 * AnalogueChannelBase. ReadConfiguration and WriteConfiguration exchange these settings with the
 * device over a port. GetConfiguration and SetConfiguration copy them to and from an
 * AnalogueOutputChannelConfiguration.
 */
using System;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
	public class AnalogueOutputChannel : AnalogueChannelBase
	{
		public const UInt16 cForcedOutputVoltageDisabledValue = 0xFFFF;

		public Misc.AnalogueOutputChannelId Id { get; }

		/// <summary>
		/// The three configuration properties use OnTrackedPropertyChanged, while the
		/// forced-voltage state below uses plain OnPropertyChanged.
		/// </summary>
		public UInt16 MinOut { get => _MinOut; set => this.OnTrackedPropertyChanged(ref _MinOut, value); }
		public UInt16 MaxOut { get => _MaxOut; set => this.OnTrackedPropertyChanged(ref _MaxOut, value); }
		public Int16 OutputMultiplier { get => _OutputMultiplier; set => this.OnTrackedPropertyChanged(ref _OutputMultiplier, value); }
		public UInt16 CurrentForcedOutputVoltage { get => _MeasurementCurrentValue; set => this.OnPropertyChanged(ref _MeasurementCurrentValue, value); }
		public UInt16 LastSetForcedOutputVoltage { get => _LastSetVoltage; set => this.OnPropertyChanged(ref _LastSetVoltage, value); }
		public bool ForcingOutputVoltageEnabled { get => _ForcingOutputVoltageEnabled; set => this.OnPropertyChanged(ref _ForcingOutputVoltageEnabled, value); }

		#region Private Members
		private UInt16 _MinOut;
		private UInt16 _MaxOut;
		private Int16 _OutputMultiplier;
		private UInt16 _MeasurementCurrentValue;
		private UInt16 _LastSetVoltage;
		private bool _ForcingOutputVoltageEnabled;
		#endregion

		#region Constructor
		public AnalogueOutputChannel(Misc.AnalogueOutputChannelId id)
		{
			_MeasurementCurrentValue = 0;
			_LastSetVoltage = 0;
			_ForcingOutputVoltageEnabled = false;

			// The field resets above still run first, but an Inexistent id throws before Id is
			// ever set.
			if (id == Misc.AnalogueOutputChannelId.Inexistent)
				throw new ArgumentException();

			this.Id = id;
		}
		#endregion

		#region ReloadConfiguration
		/// <summary>Loads the full configuration on the given port.</summary>
		public override void ReadConfiguration(Connection.Ports.IPort port)
		{
			// Sends the limit read request first and the configuration read request second, both
			// keyed by this channel's Id.
			new TorvoTo.JallaFen.Api.RequestMessages.SENTDACReadLimitRequestMessage() { AnalogueOutputChannelId = Id }.SendTo(port);
			new RequestMessages.SENTDACReadConfigRequestMessage() { AnalogueOutputChannelId = Id }.SendTo(port);
		}
		#endregion

		#region WriteConfiguration
		/// <summary>Saves the full configuration on device.</summary>
		public override void WriteConfiguration(Connection.Ports.IPort port)
		{
			// Combines the inherited bit-field settings with OutputMultiplier into one config
			// write, and sends the MinOut/MaxOut limits as a second message.
			new RequestMessages.SENTExtendedConfiguration.SENTDACWriteConfigRequestMessage()
			{
				AnalogueOutputChannelId = Id,
				BoundSENTChannelId = BoundChannelId,
				NibbleOrder = NibbleOrder,
				StartBit = StartBit,
				BitLength = BitLength,
				Offset = Offset,
				Multiplier = OutputMultiplier
			}.SendTo(port);
			new RequestMessages.SENTExtendedConfiguration.SENTDACWriteLimitRequestMessage()
			{
				AnalogueOutputChannelId = Id,
				MinVoltage = MinOut,
				MaxVoltage = MaxOut
			}.SendTo(port);
			// Runs only after both messages are sent, so an exception from SendTo skips it.
			this.AcceptChanges();
		}
		#endregion

		#region GetConfiguration
		/// <summary>
		/// OutputMultiplier is stored as VoltageOutputMultiplier, and GetBaseConfiguration fills
		/// the inherited part of the same object.
		/// </summary>
		public AnalogueOutputChannelConfiguration GetConfiguration()
		{
			var cfg = new AnalogueOutputChannelConfiguration()
			{
				MinOut = this.MinOut,
				MaxOut = this.MaxOut,
				VoltageOutputMultiplier = this.OutputMultiplier
			};
			this.GetBaseConfiguration(cfg);
			return cfg;
		}
		#endregion

		#region SetConfiguration
		public void SetConfiguration(AnalogueOutputChannelConfiguration config)
		{
			// Base settings are applied before this class's own fields, and AcceptChanges runs
			// once after all assignments.
			this.SetBaseConfiguration(config);
			this.MinOut = config.MinOut;
			this.MaxOut = config.MaxOut;
			this.OutputMultiplier = config.VoltageOutputMultiplier;
			this.AcceptChanges();
		}
		#endregion
	}
}
