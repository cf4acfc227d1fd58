using System;
using System.Text;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Base of all commands: a message is its code plus the payload bytes from GetBytes.
    /// </summary>
    public abstract class RequestMessage
    {
        /// <summary>
        /// The ID of the message for sending on the port.
        /// </summary>
        public abstract MessageId Id { get; }

        /// <summary>
        /// Send the message to the specified port.
        /// </summary>
        /// <param name="port">Port to send the message to.</param>
        public void SendTo(IPort port)
        {
            // A null port makes sending a silent no-op rather than an error.
            if (port is null) return;
            port.Send(id: this.Id, data: this.GetBytes());
        }

        /// <summary>
        /// Commands without parameters send an empty payload; subclasses override to add channel or
        /// data bytes.
        /// </summary>
        protected virtual Byte[] GetBytes() => new Byte[] { };
    }
}
