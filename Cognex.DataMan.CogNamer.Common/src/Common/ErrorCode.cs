namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// The numeric values are protocol error codes. Success is 0.
	/// </summary>
	public enum ErrorCode
	{
		Success = 0,
		Failed = 1,
		Unsupported = 2,
		InvalidUsername = 3,
		InvalidPassword = 4,
		NoPermissions = 5,
		MissingInputData = 6,
		InvalidInputData = 7,
		CommandOnlySupportedAtBootup = 8,
		NonExistantRecord = 9,

		/// <summary>
		/// Never sent: marks the placeholder returned when a request got no reply.
		/// </summary>
		NoResponse = -1
	}
}
