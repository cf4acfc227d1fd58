/*
 * Passes bytes to and from caller-supplied delegates instead of a device, so a host can route MTXP
 * frames through its own channel. The constructor takes no settings, and the delegates must be
 * assigned before use. An unset delegate makes sending do nothing and blocking receive return
 * null, which the base class reports as an invalid header.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.FrameConverter;

namespace Brarivik.Protocols.Mtxp.Connector.Adapter
{
    public class ComAdapterStream : ComAdapterBase
    {

        public static string ComType => "STREAM";

        //virtual com-port...
        public Action<byte[]> SendAction;
        public Func<byte[]> ReceiveFunction;
        public Action ConnectAction;

        public ComAdapterStream(Dictionary<string, string> configDict)
        {
        }

        /// <summary>
        /// The base Connect waits for this for at most ConnectionTimeout ms.
        /// </summary>
        public override async Task ConnectAsync()
        {
            await Task.Run(() => { ConnectAction?.Invoke();});
        }

        public override void SendBytes(byte[] aBuffer)
        {
            SendAction?.Invoke(aBuffer);
        }

        public override async Task SendBytesAsync(byte[] aBuffer)
        {
            await Task.Run(() => { SendAction?.Invoke(aBuffer); });
        }

        public override byte[] ReceiveBytes(int count)
        {
            return ReceiveFunction?.Invoke();
        }

        public override async Task<byte[]> ReceiveBytesAsync(int count)
        {
            return await Task.Run(() => ReceiveFunction());
        }
    }
}
