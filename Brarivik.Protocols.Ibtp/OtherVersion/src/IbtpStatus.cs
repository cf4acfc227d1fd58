/*
 * A mutable result record that pairs an ExecutionStatus with a device MAC address and message
 * text.
 */
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Ibtp
{
	public class IbtpStatus
	{
		/// <summary>
		/// A new record starts with Unknown, the zero value of ExecutionStatus, until a status is
		/// assigned.
		/// </summary>
		public ExecutionStatus Status { get; set; }
		public PhysicalAddress Mac { get; set; }
		public string Message { get; set; }
	}
}
