/*
 * Outcome codes for an operation. Zero is Success, so a default value reads as success, unlike
 * ExecutionStatus.
 */
namespace Brarivik.Protocols.Ibtp
{
	public enum IbtpExecutionStatus
	{
		Success = 0,
		DeviceNotResponding = 1,
		Failure = 2
	}
}
