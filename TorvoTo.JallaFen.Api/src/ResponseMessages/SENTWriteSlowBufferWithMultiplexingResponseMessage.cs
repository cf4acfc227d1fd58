using System;
using System.Linq;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// Defines the response message sent from the device after the Send Slow Buffer with Multiplexing is processed.
    /// </summary>
    public class SENTWriteSlowBufferWithMultiplexingResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
