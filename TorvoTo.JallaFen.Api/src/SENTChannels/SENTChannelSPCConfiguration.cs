namespace TorvoTo.JallaFen.Api.SENTChannels
{
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents the SPC configuration of a SENT channel.
	/// </summary>
	[DataContract]
	public class SENTChannelSPCConfiguration
	{
		/// <summary>
		/// Gets or sets the SPC pulse length minimum value.
		/// </summary>
		/// <value>
		/// The SPC pulse length minimum.
		/// </value>
		public byte SPCPulseLengthMin { get; set; }

		/// <summary>
		/// Gets or sets the SPC pulse length maximum value.
		/// </summary>
		/// <value>
		/// The SPC pulse length maximum value.
		/// </value>
		public byte SPCPulseLengthMax { get; set; }

		/// <summary>
		/// Gets or sets the SPC pulse length.
		/// </summary>
		/// <value>
		/// The SPC pulse length.
		/// </value>
		public byte SPCPulseLength { get; set; }

		/// <summary>
		/// Gets or sets the SPC period.
		/// </summary>
		/// <value>
		/// The SPC period in 32 frame increments. 32 frames to 1632 frames.
		/// </value>
		public byte SPCPeriod { get; set; }
	}
}
