/*
 * Carries one IbtpFrame as event data; built without arguments, IbtpFrame stays null until
 * assigned.
 */
using System;

namespace Brarivik.Protocols.Ibtp
{
    public class IbtpFrameEventArgs : EventArgs
    {
        public IbtpFrame IbtpFrame { get; set; }

        public IbtpFrameEventArgs()
        {
        }

        public IbtpFrameEventArgs(IbtpFrame ibtpFrame) 
        {
            IbtpFrame = ibtpFrame;
        }
    }
}
