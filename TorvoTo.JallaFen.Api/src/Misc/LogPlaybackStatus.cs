namespace TorvoTo.JallaFen.Api.Misc
{
	//
	// Zusammenfassung:
	//     Status of the log playback.
	public enum LogPlaybackStatus : byte
	{
		//
		// Zusammenfassung:
		//     Playback was successfully stopped by user.
		NoError = 0,
		//
		// Zusammenfassung:
		//     Previous playback was interrupted. SENT was automatically stopped because playback
		//     starting command was received.
		LastPlaybackTerminated = 1
	}
}
