/*
 * Event data for a reported error: the error status struct is fixed at construction, and an
 * optional source IP address can be set afterwards.
 */
using System;
using System.Net;
using Brarivik.Common.Types.Structs;

namespace Brarivik.Protocols.Ibtp
{
	public class IbtpErrorArgs : EventArgs
	{
		/// <summary>
		/// SourceIpAddress is not set here, so it stays null unless whoever raises the event
		/// assigns it.
		/// </summary>
		public IbtpErrorArgs(ErrorStatusStruct errorStatusStruct)
		{
			ErrorStatusStruct = errorStatusStruct;
		}

		public IPAddress SourceIpAddress { get; set; }

		public ErrorStatusStruct ErrorStatusStruct { get; }
	}
}
