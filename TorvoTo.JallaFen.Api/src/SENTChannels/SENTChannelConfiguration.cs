namespace TorvoTo.JallaFen.Api.SENTChannels
{
	using System.Runtime.Serialization;

	using Misc;


	/// <summary>
	/// Represents a complete SENT channel configuration.
	/// </summary>
	[DataContract]
	public class SENTChannelConfiguration
	{
		/// <summary>
		/// Gets or sets the slow channel mode.
		/// </summary>
		/// <value>
		/// The slow channel mode.
		/// </value>
		public SlowChannelMode SlowChannelMode { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a slow channel autostarts.
		/// </summary>
		/// <value>
		/// <c>true</c> if autostart; otherwise, <c>false</c>.
		/// </value>
		public bool AutoStart { get; set; }

		/// <summary>
		/// Gets or sets the channels direction.
		/// </summary>
		/// <value>
		/// The channels direction.
		/// </value>
		public Direction Direction { get; set; }

		/// <summary>
		/// Gets or sets the channel's crc mode.
		/// </summary>
		/// <value>
		/// The crc mode.
		/// </value>
		public CrcMode CrcMode { get; set; }

		/// <summary>
		/// Gets or sets the number of nibbles in the fast channel message.
		/// </summary>
		/// <value>
		/// The nibble count.
		/// </value>
		public byte NibbleCount { get; set; }

		/// <summary>
		/// Gets or sets the speed of the channel as defined by the SENT SAE specification.
		/// </summary>
		/// <value>
		/// The speed of the unit time in µs.
		/// </value>
		public decimal UnitTime { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether pulse pause is selected.
		/// </summary>
		/// <value>
		/// <c>true</c> if pulse pause; otherwise, <c>false</c>.
		/// </value>
		public bool PulsePause { get; set; }

		/// <summary>
		/// Gets or sets the pulse pause frame period.
		/// </summary>
		/// <value>
		/// The pulse pause frame period in µs.
		/// </value>
		public ushort PulsePauseFramePeriod { get; set; }

		/// <summary>
		/// Gets or sets the forward echo mode.
		/// </summary>
		/// <value>
		/// The forward echo mode.
		/// </value>
		public ForwardEchoMode FwEchoMode { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to swap fast data nibbles.
		/// </summary>
		/// <value>
		/// <c>true</c> if swap fast data nibbles; otherwise, <c>false</c>.
		/// </value>
		public bool SwapFastDataNibbles { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether global slow channel transmit crc is modified.
		/// </summary>
		/// <value>
		/// <c>true</c> if global slow channel transmit crc is modified; otherwise, <c>false</c>.
		/// </value>
		public bool SlowChannelTXCrcFault { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to echo slow channel tx messages to rx.
		/// </summary>
		/// <value>
		/// <c>true</c> if echo slow tx to rx; otherwise, <c>false</c>.
		/// </value>
		public bool SlowTXEcho { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to invert polarity on the channel.
		/// </summary>
		/// <value>
		/// <c>true</c> if invert polarity; otherwise, <c>false</c>.
		/// </value>
		public bool InvertPolarity { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the SPC operation of the channel is enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if SPCEnabled; otherwise, <c>false</c>.
		/// </value>
		public bool SPCEnabled { get; set; }

		/// <summary>
		/// Gets or sets the SENT channels SPC configuration.
		/// </summary>
		/// <value>
		/// The SPC configuration.
		/// </value>
		public SENTChannelSPCConfiguration SPCConfiguration { get; set; }

		/// <summary>
		/// Gets or sets the SENT channels logging configuration.
		/// </summary>
		/// <value>
		/// The logging configuration.
		/// </value>
		public SENTChannelLoggingConfiguration LoggingConfiguration { get; set; }
	}
}
