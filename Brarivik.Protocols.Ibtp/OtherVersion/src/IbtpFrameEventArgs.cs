/*
 * Event data for a received frame. It holds the frame, fixed at construction, and a
 * NetworkDiscoveryUtilities instance that is created new for each event.
 */
using System;
using Brarivik.Common.Types;
using Brarivik.Common.Types.Structs;

namespace Brarivik.Protocols.Ibtp
{
	public class IbtpFrameEventArgs : EventArgs
	{
		public IbtpFrameEventArgs(IbtpFrame ibtpFrame)
		{
			IbtpFrame = ibtpFrame;
			ReceivedNdus = new NetworkDiscoveryUtilities();
		}
		
		public IbtpFrame IbtpFrame { get; }

		public NetworkDiscoveryUtilities ReceivedNdus { get; }
	}
}
