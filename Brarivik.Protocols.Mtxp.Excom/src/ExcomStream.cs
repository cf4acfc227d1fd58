/*
 * Wraps an IMtxpConnector to read and write slot/index records and to exchange raw HART frames,
 * each in a blocking and an async form that follow the same steps. The read and HART calls turn
 * the 1-based slot into a 0-based one, cancel any pending stream for that slot, send the request,
 * then poll ExcomGetStreamData until a reply is ready or a deadline passes. A reply whose first
 * two bytes form the little-endian value 8191 counts as not ready; any other reply is returned
 * without those two bytes. The write calls cancel, pause and send once without polling. The fields
 * minTime and gTimeout are shared by all these calls as the pause length and the default deadline.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Excom
{
    public class ExcomStream
    {
        /// <summary>
        /// Every service request goes through this connector. The constructor stores it without a
        /// null check, so a null connector fails only at the first call.
        /// </summary>
        protected IMtxpConnector MtxpConnector { get; set; }
        /// <summary>
        /// Pause in milliseconds between service calls and between retries. The blocking read also
        /// uses it as its poll interval.
        /// </summary>
        public int minTime = 20;
        /// <summary>
        /// Deadline in milliseconds, used whenever a caller passes a timeout of 0.
        /// </summary>
        public int gTimeout { get; set; } = 5000;
        public ExcomStream(IMtxpConnector aConnector)
        {
            MtxpConnector = aConnector;
        }

        /// <summary>
        /// Slot is 1-based. Slot 0 wraps to 255 under default unchecked byte arithmetic. The
        /// deadline is fixed before the cancel and the request are sent, so both count against it.
        /// A waitTime of 0 makes the poll interval minTime.
        /// </summary>
        public async Task<byte[]> ReadSlotIndexAsync(byte slot, int index, int timeout =0, int waitTime =0)
        {
            --slot;
            DateTime myTimeout;
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);
            await DelDataStreamAsync(slot);
            // The index goes out little-endian. For example, index 300 is sent as 0x2C, 0x01.
            await MtxpConnector.DoServiceAsync(MtxpServiceId.ExcomRead, new[] { slot, (byte)(index & 0x00FF), (byte)(index / 256) });
            // Preset to 6 bytes so the final exception can read ret[4] and ret[5] even if no poll
            // ever returned a reply.
            var ret = new byte[6];
            do
            {
                try
                {
                    await Task.Delay(waitTime== 0 ? minTime :waitTime);
                    ret  = await MtxpConnector.DoServiceAsync(MtxpServiceId.ExcomGetStreamData, new byte[] {slot,0xFF,0x00});
                    // For example, ret[0]=0xFF and ret[1]=0x1F give 255+31*256=8191, meaning not
                    // ready, so polling continues. Any other header returns the reply from byte 2
                    // on.
                    if(((((int)ret[0] + ((int)ret[1] * 256)) != 8191)))//The data is valid
                        return (ret).Skip(2).ToArray();
                }
                catch (BrarivikException tex)
                {
                    // Connector timeouts are retried after another minTime pause. Any other
                    // BrarivikException is replaced by one carrying the timeout code, so the first
                    // error code is lost. Other exception types are not caught and propagate.
                    if (tex.ErrorCode == MtxpComErrorCodes.ConnectorDeviceTimeoutError)
                        await Task.Delay(minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.ConnectorDeviceTimeoutError);
                }
            } while (DateTime.Now < myTimeout);
            // Reached only once the deadline passes. The message appends ret[4] and ret[5] of the
            // last reply in hex without padding, so the untouched preset gives "00".
            throw new BrarivikException("Profinet Error " + ret[4].ToString("X") + ret[5].ToString("X"), MtxpComErrorCodes.ConnectorDeviceTimeoutError);
        }
        /// <summary>
        /// Blocking twin of ReadSlotIndexAsync. It has no waitTime parameter and always polls every
        /// minTime.
        /// </summary>
        public byte[] ReadSlotIndex(byte slot, int index, int timeout = 0)
        {
            --slot;
            DateTime myTimeout;
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);
            DelDataStream(slot); 
            MtxpConnector.DoService(MtxpServiceId.ExcomRead, new[] { slot, (byte)(index & 0x00FF), (byte)(index / 256) });
            var ret = new byte[6];
            do
            {
                try
                {
                    Thread.Sleep(minTime);
                    ret = MtxpConnector.DoService(MtxpServiceId.ExcomGetStreamData, new byte[] { slot, 0xFF, 0x00 });
                    if (((((int)ret[0] + ((int)ret[1] * 256)) != 8191)))//The data is valid
                        return ret.Skip(2).ToArray();
                }
                catch (BrarivikException tex)
                {
                    if (tex.ErrorCode == MtxpComErrorCodes.ConnectorDeviceTimeoutError)
                        Thread.Sleep(minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.ConnectorDeviceTimeoutError);
                }
            } while (DateTime.Now < myTimeout);
            throw new BrarivikException("Profinet Error " + ret[4].ToString("X") + ret[5].ToString("X"), MtxpComErrorCodes.ConnectorDeviceTimeoutError);
        }

        /// <summary>
        /// Builds the frame slot, index low byte, index high byte, then data. For example, 2 data
        /// bytes give a 5-byte frame. The frame is sent once with the ExcomRead service, and the
        /// connector's reply is returned directly without any readiness check.
        /// </summary>
        public async Task<byte[]> WriteSlotIndexAsync(byte slot, int index, byte[] data, int timeout = 0)
        {
            --slot;
            var sendBytes = new byte[data.Length + 3];
            sendBytes[0] = slot;
            sendBytes[1] = (byte)(index & 0x00FF);
            sendBytes[2] = (byte)(index / 256);
            for (int i = 0; i < data.Length; ++i)
                sendBytes[3+i] = data[i];
            await DelDataStreamAsync(slot);
            // Adds a further pause after the cancel, which itself already ends with a minTime
            // pause.
            await Task.Delay(minTime);
            return await MtxpConnector.DoServiceAsync(MtxpServiceId.ExcomRead, sendBytes);
        }
        /// <summary>
        /// Blocking twin of WriteSlotIndexAsync, with the same frame layout and single send.
        /// </summary>
        public byte[] WriteSlotIndex(byte slot, int index, byte[] data, int timeout = 0)
        {
            --slot;
            var sendBytes = new byte[data.Length + 3];
            sendBytes[0] = slot;
            sendBytes[1] = (byte)(index & 0x00FF);
            sendBytes[2] = (byte)(index / 256); 
            for (int i = 0; i < data.Length; ++i)
                sendBytes[3+i] = data[i];
            DelDataStream(slot);                                                           
            Thread.Sleep(minTime);//Min
                                  
            return MtxpConnector.DoService(MtxpServiceId.ExcomRead, sendBytes);
        }
        /// <summary>
        /// Takes an already 0-based slot. It pauses, sends ExcomReadCancel with a zero index, then
        /// pauses again. Any exception is swallowed, so a failed cancel never stops the caller.
        /// </summary>
        private async Task DelDataStreamAsync(byte slot)
        {
            try
            {
                await Task.Delay(minTime);
                await MtxpConnector.DoServiceAsync(MtxpServiceId.ExcomReadCancel, new[] { slot, (byte)0, (byte)0 });
                await Task.Delay(minTime);//Min
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Blocking twin of DelDataStreamAsync, with the same pauses and the same swallowing of
        /// every exception.
        /// </summary>
        private void DelDataStream(byte slot)
        {
            try
            {
                Thread.Sleep(minTime);
                MtxpConnector.DoService(MtxpServiceId.ExcomReadCancel, new[] { slot, (byte)0, (byte)0 });
                Thread.Sleep(minTime);//Min
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs three polling phases, and each one gets a fresh deadline, so one call can take
        /// about three times the timeout. inSlot keeps the 1-based value because
        /// WriteSlotIndexAsync decrements the slot itself. Writes go to index 108+port; for
        /// example, port 2 writes index 110.
        /// </summary>
        public async Task<byte[]> HartCommRawAsync(byte slot, int port, byte[] hartRawBytes, int timeout = 0)
        {
            var inSlot = slot;
            --slot;
            DateTime myTimeout;
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);
            await DelDataStreamAsync(slot);
            await Task.Delay(minTime);
            var ret = new byte[501];
            // First phase: empty writes about every 100 ms until a reply is ready or its byte 4 is
            // not 242. Every exception is ignored, so this phase can end silently at its deadline.
            do
            {
                try
                {
                    await WriteSlotIndexAsync(inSlot, 108 +port, new byte[] { }, 0);
                    await Task.Delay(100);
                    ret = await MtxpConnector.DoServiceAsync(MtxpServiceId.ExcomGetStreamData,
                        new[] { slot, (byte)(port & 0x00FF), (byte)(port / 256) });
                    if (((((int)ret[0] + ((int)ret[1]*256)) != 8191)))
                        break;
                    // A not-ready reply with 242 in byte 4 keeps this phase waiting.
                    if (ret[4] != 242 )
                        break;
                }
                catch (Exception) { }
            } while (DateTime.Now < myTimeout);
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);
            ret = new byte[501];
            // Second phase: sends hartRawBytes and reads once. The first read that does not throw
            // ends the phase, whatever its content.
            do
            {
                try
                {
                    await WriteSlotIndexAsync(inSlot, 108 + port, hartRawBytes, 0);
                    await Task.Delay(minTime);
                    ret = await MtxpConnector.DoServiceAsync(MtxpServiceId.ExcomGetStreamData,
                        new[] { slot, (byte)(port & 0x00FF), (byte)(port / 256) });//ExcomGetStreamData
                    break;
                }
                catch (BrarivikException tex)
                {
                    if (tex.ErrorCode == MtxpComErrorCodes.ConnectorDeviceTimeoutError)
                        await Task.Delay(minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.ConnectorDeviceTimeoutError);
                }
            } while (DateTime.Now < myTimeout);
            // Third phase: polls with empty writes for the answer to the frame sent in the second
            // phase.
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);
            ret = new byte[501];
            do
            {
                try
                {
                    await WriteSlotIndexAsync(inSlot, 108 +port, new byte[] {  }, 0);
                    await Task.Delay(100);
                    ret = await MtxpConnector.DoServiceAsync(MtxpServiceId.ExcomGetStreamData,
                        new[] { slot, (byte)(port & 0x00FF), (byte)(port / 256) });
                    // A ready reply is returned without its two-byte header.
                    if (((((int)ret[0] + ((int)ret[1] * 256)) != 8191)))//Valid
                        return (ret).Skip(2).ToArray();
                    // A not-ready reply whose byte 4 is not 242 ends polling and falls through to
                    // the exception below.
                    if (ret[4] != 242 )
                        break;
                }
                catch (BrarivikException tex)
                {
                    if (tex.ErrorCode == MtxpComErrorCodes.ConnectorDeviceTimeoutError)
                        await Task.Delay(minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.ConnectorDeviceTimeoutError);
                }
            } while (DateTime.Now < myTimeout);
            // The message carries bytes 4 and 5 of the last reply, or "00" if no poll in this
            // phase returned.
            throw new BrarivikException("HART Error " + ret[4].ToString("X") + ret[5].ToString("X"), MtxpComErrorCodes.ConnectorDeviceTimeoutError);
        }
        /// <summary>
        /// Blocking twin of HartCommRawAsync, with the same three phases and fresh deadlines, using
        /// Thread.Sleep instead of Task.Delay.
        /// </summary>
        public byte[] HartCommRaw(byte slot, int port, byte[] hartRawBytes, int timeout = 0)
        {
            var inSlot = slot;
            --slot;
            DateTime myTimeout;
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);
            DelDataStream(slot);
            Thread.Sleep(minTime);
            var ret = new byte[501];
            do {
                try
                {
                    WriteSlotIndex(inSlot, 108 + port, new byte[] { }, 0);
                    Thread.Sleep(100);
                    ret = MtxpConnector.DoService(MtxpServiceId.ExcomGetStreamData,
                        new[] { slot, (byte)(port & 0x00FF), (byte)(port / 256) });
                    if (((((int)ret[0] + ((int)ret[1] * 256)) != 8191)))
                        break;
                    if (ret[4] != 242)
                        break;
                }
                catch (Exception) { }
            } while (DateTime.Now < myTimeout);

            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);
            ret = new byte[501];
            do
            {
                try
                {
                    WriteSlotIndex(inSlot, 108 + port, hartRawBytes, 0);
                    Thread.Sleep(minTime);
                    ret = MtxpConnector.DoService(MtxpServiceId.ExcomGetStreamData,
                        new[] { slot, (byte)(port & 0x00FF), (byte)(port / 256) });
                    break;//We got it
                }
                catch (BrarivikException tex)
                {
                    if (tex.ErrorCode == MtxpComErrorCodes.ConnectorDeviceTimeoutError)
                        Thread.Sleep(minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.ConnectorDeviceTimeoutError);
                }
            } while (DateTime.Now < myTimeout);
            

            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);
            ret = new byte[501];
            do
            {
                try
                {
                    WriteSlotIndex(inSlot, 108 + port, new byte[]{  }, 0);
                    Thread.Sleep(100);
                    ret = MtxpConnector.DoService(MtxpServiceId.ExcomGetStreamData,
                        new[] { slot, (byte)(port & 0x00FF), (byte)(port / 256) });
                    if (((((int)ret[0] + ((int)ret[1] * 256)) != 8191)))//Valid
                        return (ret).Skip(2).ToArray();
                    if (ret[4] !=242)
                        break;
                }
                catch (BrarivikException tex)
                {
                    if (tex.ErrorCode == MtxpComErrorCodes.ConnectorDeviceTimeoutError)
                        Thread.Sleep(minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.ConnectorDeviceTimeoutError);
                }
            } while (DateTime.Now < myTimeout);
            throw new BrarivikException("HART Error " + ret[4].ToString("X") + ret[5].ToString("X"), MtxpComErrorCodes.ConnectorDeviceTimeoutError);
        }

        static string ByteArrayToHexString(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }
        /// <summary>
        /// Builds a frame: 0x82, respponse0[8] with its top bit set, respponse0[9],
        /// respponse0[16..18], cmd, the data length, the data, then a checksum. respponse0 needs at
        /// least 19 bytes. The length byte truncates, so data above 255 bytes gets a wrong length.
        /// Empty data gives a 9-byte frame.
        /// </summary>
        public byte[] HartCmdBuilder(byte cmd, byte[] respponse0, byte[] data)
        {
            var bytes = new byte[data.Length + 9];
            bytes[0] = 0x82;
            bytes[1] = (byte)(respponse0[8] | 0x80);
            bytes[2] = respponse0[9];
            bytes[3] = respponse0[16];
            bytes[4] = respponse0[17];
            bytes[5] = respponse0[18];
            bytes[6] = cmd;
            bytes[7] = (byte)data.Length;
            for (int i = 0; i < data.Length; ++i)
                bytes[8 + i] = data[i];
            byte checksum = 0;
            // XOR of every byte before the checksum slot. For empty data that is bytes 0 through
            // 7.
            for (int i = 0; i < data.Length + 8; ++i)
                checksum = (byte)(checksum ^ bytes[i]);
            bytes[data.Length+ 8] = checksum;
            return bytes;
        }
    }
}
