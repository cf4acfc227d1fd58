/*
 * Three independent flags for one SENT channel's replaying, logging and running state.
 */
namespace TorvoTo.JallaFen.Api.Misc;

public class SENTChannelStatus
{
	public bool Replaying
	{
		get;
		set;
	}

	public bool Logging
	{
		get;
		set;
	}

	public bool Running
	{
		get;
		set;
	}
}
