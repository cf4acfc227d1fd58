namespace TorvoTo.JallaFen.Api.SENTChannels
{
	using Misc;


	/// <summary>
	/// Represents the logging configuration of a SENT channel.
	/// </summary>
	public class SENTChannelLoggingConfiguration
	{
		/// <summary>
		/// Gets or sets a value indicating whether logging is enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if logging is enabled; otherwise, <c>false</c>.
		/// </value>
		public bool LoggingEnabled { get; set; }

		/// <summary>
		/// Gets or sets the channel log mode.
		/// </summary>
		/// <value>
		/// The channel log mode.
		/// </value>
		public ChannelLogMode ChannelLogMode { get; set; }

		/// <summary>
		/// Gets or sets the log mode.
		/// </summary>
		/// <value>
		/// The log mode.
		/// </value>
		public LogMode LogMode { get; set; }
	}
}
