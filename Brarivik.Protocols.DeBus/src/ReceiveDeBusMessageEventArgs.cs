/*
 * Carries one decoded DeBus message to OnDeBusMessageReceived subscribers.
 */
using System;

namespace Brarivik.Protocols.DeBus
{
    public class ReceiveDeBusMessageEventArgs : EventArgs
    {
        public ReceiveDeBusMessageEventArgs(DeBusMessage deBusMessage)
        {
            DeBusMessage = deBusMessage;
        }

        public DeBusMessage DeBusMessage { get; set; }
    }
}
