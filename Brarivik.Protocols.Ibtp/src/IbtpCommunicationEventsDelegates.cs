/*
 * Declares the command status values and the sender-plus-args delegate types for the frame, error
 * and device-found events.
 */
namespace Brarivik.Protocols.Ibtp
{
	public enum ExecutionStatus
	{
		/// <summary>
		/// Unknown is the zero value, so an ExecutionStatus that was never assigned reads as
		/// Unknown, not Success.
		/// </summary>
		Unknown = 0,
		Success = 1,
		Failure = 2,
		DeclinedIpConfigurationChange = 3,
		DeclinedWinkCommand = 4
	}

	public delegate void FoundNewIbtpFrameEventDelegate(object sender, IbtpFrameEventArgs e);

	public delegate void ErrorMessagesEventDelegate(object sender, IbtpErrorArgs e);

	public delegate void FoundNewIbtpDeviceEventDelegate(object sender, IbtpDeviceEventArgs e);
}
