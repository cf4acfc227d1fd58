/*
 * Reads and writes indexed data on numbered slots through an IMtxpConnector, and carries raw HART
 * frames over the same stream services, with a blocking and an async form of each operation. Each
 * slot operation first turns the caller's slot into slot minus one and clears that slot's stream
 * with the Delay service. It then issues InitStreamData carrying the slot, a two-byte
 * little-endian index and any payload. Reads poll GetStreamData until the two-byte status at the
 * front of the reply differs from 8191 or the deadline passes. The HART path writes a frame to
 * index 108 plus port, then polls with empty writes for the answer; HartCmdBuilder builds such
 * frames from an earlier reply.
 */
using System;
using System.Linq;
using System.Threading;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Excom
{
    #region excom streaming class

    /// <summary>
    /// An instance keeps only the connector and the two timing values below, and every method reads
    /// them on each call, so changing them affects later calls on the same instance.
    /// </summary>
    public class ExcomStream
    {
        /// <summary>
        /// Every service call in this class goes through this connector, which the constructor
        /// sets.
        /// </summary>
        protected IMtxpConnector MtxpConnector { get; set; } 

        /// <summary>
        /// Pause in milliseconds before and between service calls and between retries after a
        /// Common error. ReadSlotIndexAsync also uses it as the poll wait when waitTime is 0.
        /// </summary>
        public int minTime = 20;

        /// <summary>
        ///     Timeout for read and write
        /// </summary>
        public int gTimeout { get; set; } = 5000;

        /// <summary>
        /// The connector is stored without a null check, so a null connector only fails with a
        /// NullReferenceException at the first service call.
        /// </summary>
        public ExcomStream(IMtxpConnector aConnector)
        {
            MtxpConnector = aConnector;
        }
 
        /// <summary>
        ///     Reads data from a SLot on an index
        /// </summary>
        /// <param name="slot">physical slot</param>
        /// <param name="index">index</param>
        /// <param name="timeout">in ms</param>
        /// <param name="waitTime">in ms</param>
        /// <returns>Returns Data</returns>
        public async System.Threading.Tasks.Task<byte[]> ReadSlotIndexAsync(byte slot, int index, int timeout = 0,
            int waitTime = 0)
        {
            // The caller's slot counts from 1 and the device slot from 0, so slot 1 becomes 0;
            // slot 0 wraps to 255 in unchecked byte arithmetic.
            slot--;
            DateTime myTimeout;
            // A timeout of 0 selects gTimeout. The deadline is fixed before the clear and init
            // steps, so their pauses count against it.
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);

            await DelDataStreamAsync(slot);

            // Index 300 is sent as 0x2C, 0x01; the byte casts drop anything above 65535.
            await MtxpConnector.DoServiceAsync(MtxpServiceId.InitStreamData,
                new[] { slot, (byte)(index & 0xFF), (byte)(index / 0x100) });



            // Six zero bytes are preset so the timeout message can read ret[4] and ret[5] even
            // when no poll returned a reply.
            var ret = new byte[6];

            do

            {
                try
                {
                    // A waitTime of 0 means the poll waits minTime instead.
                    await System.Threading.Tasks.Task.Delay(waitTime == 0 ? this.minTime : waitTime);
                    ret = await MtxpConnector.DoServiceAsync(MtxpServiceId.GetStreamData, new[] { slot, (byte)0xFF, (byte)0x00 });
                    // The first two bytes form a little-endian status. A reply starting 0xFF, 0x1F
                    // gives 255 + 31 * 256 = 8191 and polling continues; any other value returns
                    // the reply without those two bytes.
                    if (ret[0] + ret[1] * 256 != 8191) return ret.Skip(2).ToArray();

                }
                catch (BrarivikException ex)
                {
                    // Only Common errors are retried, after a minTime pause. Any other code ends
                    // the read with a new Common exception, so callers see Common whatever the
                    // original code was.
                    if (ex.ErrorCode == MtxpComErrorCodes.Common)
                        await System.Threading.Tasks.Task.Delay(this.minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData",MtxpComErrorCodes.Common);
                }
            }
            while (DateTime.Now < myTimeout);
            // Reached only when the deadline passes; the message shows bytes 4 and 5 of the last
            // reply in unpadded hex.
            throw new BrarivikException("Profinet Error " + ret[4].ToString("X") + ret[5].ToString("X"),MtxpComErrorCodes.Common );
        }

        /// <summary>
        ///     Reads data from a SLot on an index
        /// </summary>
        /// <param name="slot">physical slot</param>
        /// <param name="index">index</param>
        /// <param name="timeout">in ms</param>
        /// <returns>Returns Data</returns>
        public byte[] ReadSlotIndex(byte slot, int index, int timeout = 0)
        {
            // Same sequence as ReadSlotIndexAsync, except that each poll always waits minTime
            // because there is no waitTime parameter.
            slot--;
            DateTime myTimeout;
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);

            DelDataStream(slot);

          
                MtxpConnector.DoService(MtxpServiceId.InitStreamData, new[] { slot, (byte)(index & 0xFF), (byte)(index / 0x100) });
           

            var ret = new byte[6];
            do
                try
                {
                    Thread.Sleep(this.minTime);
                    ret = MtxpConnector.DoService(MtxpServiceId.GetStreamData, new[] { slot, (byte)0xFF, (byte)0x00 });
                    // Same status rule as the async read: 8191 keeps polling, and any other value
                    // returns the payload after the two status bytes.
                    if (ret[0] + ret[1] * 256 != 8191) return ret.Skip(2).ToArray();
                }
                catch (BrarivikException ex)

                {
                    if (ex.ErrorCode == MtxpComErrorCodes.Common)
                        Thread.Sleep(this.minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.Common);
                }
            while (DateTime.Now < myTimeout);
            // The message uses bytes 4 and 5 of the last reply, or zeros if no poll returned one.
            throw new BrarivikException("Profinet Error " + ret[4].ToString("X") + ret[5].ToString("X"),MtxpComErrorCodes.Common);
        }


        /// <summary>
        ///     Write data to a slot
        /// </summary>
        /// <param name="slot">physical slot</param>
        /// <param name="index">index</param>
        /// <param name="data">data as byte[]</param>
        /// <param name="timeout">timeout in ms</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<byte[]> WriteSlotIndexAsync(byte slot, int index, byte[] data,
            int timeout = 0)
        {
            slot--;
            // Three header bytes come before the payload, so a null data array throws here before
            // any service call. Slot 2, index 108 and data {0xAA} give {1, 0x6C, 0x00, 0xAA}.
            var sendBytes = new byte[data.Length + 3];
            sendBytes[0] = slot;
            sendBytes[1] = (byte)(index & 0xFF);
            sendBytes[2] = (byte)(index / 0x100);

            for (var i = 0; i < data.Length; i++)
                sendBytes[3 + i] = data[i];
            // The slot is already zero-based here, and the clear helper sends it as it is.
            await DelDataStreamAsync(slot);
            await System.Threading.Tasks.Task.Delay(this.minTime);
            // Returns the connector's reply unchanged; unlike the reads, this method does not
            // check any status.
            return await MtxpConnector.DoServiceAsync(MtxpServiceId.InitStreamData, sendBytes);
        }

        /// <summary>
        ///     Write data to a slot
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="index"></param>
        /// <param name="data"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public byte[] WriteSlotIndex(byte slot, int index, byte[] data,
            int timeout = 0)
        {
            // Blocking form of WriteSlotIndexAsync with the same byte layout and the same clear,
            // pause and init order.
            slot--;
            var sendBytes = new byte[data.Length + 3];
            sendBytes[0] = slot;
            sendBytes[1] = (byte)(index & 0xFF);
            sendBytes[2] = (byte)(index / 0x100);

            for (var i = 0; i < data.Length; i++)
                sendBytes[3 + i] = data[i];

            DelDataStream(slot);
            Thread.Sleep(this.minTime);
            return MtxpConnector.DoService(MtxpServiceId.InitStreamData, sendBytes);
        }

        /// <summary>
        /// Sends the Delay service with the zero-based slot and two zero bytes between two minTime
        /// pauses. It catches every exception, so a failed clear never stops the read or write that
        /// follows.
        /// </summary>
        private async System.Threading.Tasks.Task DelDataStreamAsync(byte slot)
        {
            try
            {
                await System.Threading.Tasks.Task.Delay(this.minTime);
                await MtxpConnector.DoServiceAsync(MtxpServiceId.Delay, new[] { slot, (byte)0x00, (byte)0x00 });
                await System.Threading.Tasks.Task.Delay(this.minTime);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Blocking form of the clear above, with the same swallowing of all exceptions.
        /// </summary>
        private void DelDataStream(byte slot)
        {
            try
            {
                Thread.Sleep(this.minTime);
                MtxpConnector.DoService(MtxpServiceId.Delay, new[] { slot, (byte)0x00, (byte)0x00 });
                Thread.Sleep(this.minTime);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Hart Communication</summary>
        /// <param name="slot">physical slot </param>
        /// <param name="port">specific port</param>
        /// <param name="hartRawBytes">Complete Hart Command bytes</param>
        /// <param name="timeout">timeout of the communicatiosn in ms</param>
        /// <returns>Response as byte[] </returns>
        public async System.Threading.Tasks.Task<byte[]> HartCommRawAsync(byte slot, int port, byte[] hartRawBytes,
    int timeout = 0)
        {
            // tSlot keeps the caller's one-based slot because WriteSlotIndexAsync subtracts one
            // itself; passing the decremented slot would address the slot below.
            var tSlot = slot;
            slot--;
            DateTime myTimeout;
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);

            await System.Threading.Tasks.Task.Delay(this.minTime);

            try
            {
                // Preliminary GetStreamData on the port; its reply is discarded and any exception
                // is ignored.
                await MtxpConnector.DoServiceAsync(MtxpServiceId.GetStreamData, new[] { slot, (byte)(port & 0xFF), (byte)(port / 0xFF) });
            }
            catch (Exception ex)
            {
            }

            var ret = new byte[501];

            do
            {
                try
                {
                    // Phase one: the frame goes to index 108 plus port, so port 0 uses index 108.
                    await WriteSlotIndexAsync(tSlot, 108 + port, hartRawBytes);

                    await System.Threading.Tasks.Task.Delay(this.minTime);
                    ret = await MtxpConnector.DoServiceAsync(MtxpServiceId.GetStreamData,new[] { slot, (byte)(port & 0xFF), (byte)(port / 0xFF) });

                    // Leaves phase one on the first GetStreamData that does not throw, without
                    // looking at the reply's content.
                    break;
                }
                catch (BrarivikException ex)
                {


                    if (ex.ErrorCode == MtxpComErrorCodes.Common)
                        await System.Threading.Tasks.Task.Delay(this.minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.Common);
                }

            } while (DateTime.Now < myTimeout);

            // The deadline restarts, so phase two gets the full timeout again. Phase two also runs
            // when phase one ran out of time without success.
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);

            // Cleared so a reply left over from phase one never appears in the final error
            // message.
            ret = new byte[501];
            do
            {
                try
                {
                    // An empty payload sends only the three header bytes to the same index before
                    // each poll.
                    await WriteSlotIndexAsync(tSlot, 108 + port, new byte[0]);

                    // Phase two waits a fixed 100 ms between the write and the poll, not minTime.
                    await System.Threading.Tasks.Task.Delay(100);
                    ret = await MtxpConnector.DoServiceAsync(MtxpServiceId.GetStreamData,
                        new[] { slot, (byte)(port & 0xFF), (byte)(port / 0xFF) });
                    // Same 8191 status rule as the slot reads; any other value returns the HART
                    // answer without the two status bytes.
                    if (ret[0] + ret[1] * 256 != 8191)
                        return ret.Skip(2).ToArray();
                }
                catch (BrarivikException ex)
                {
                    if (ex.ErrorCode == MtxpComErrorCodes.Common)
                        await System.Threading.Tasks.Task.Delay(minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", (MtxpComErrorCodes.Common));
                }
            } while (DateTime.Now < myTimeout);
            // The message uses bytes 4 and 5 of the last reply, or zeros if phase two got no
            // reply.
            throw new BrarivikException("HART Error " + ret[4].ToString("X") + ret[5].ToString("X"),
                MtxpComErrorCodes.Common);
        }

        /// <summary>Hart Communication</summary>
        /// <param name="slot">physical slot </param>
        /// <param name="port">specific port</param>
        /// <param name="hartRawBytes">Complete Hart Command bytes</param>
        /// <param name="timeout">timeout of the communicatiosn in ms</param>
        /// <returns>Response as byte[] </returns>
        public byte[] HartCommRaw(byte slot, int port, byte[] hartRawBytes,
            int timeout = 0)
        {
            // tSlot keeps the one-based slot for WriteSlotIndex, which decrements it again itself.
            var tSlot = slot;
            // The net effect is that slot becomes the zero-based value while tSlot keeps the
            // original.
            slot = slot = (--slot);
            DateTime myTimeout;
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);

            Thread.Sleep(this.minTime);

            try
            {
                MtxpConnector.DoService(MtxpServiceId.GetStreamData,new[] { slot, (byte)(port & 0xFF), (byte)(port / 0xFF) });
            }
            catch (Exception ex)
            {
            }

            var ret = new byte[501];
            do
            {
                try
                {
                    WriteSlotIndex(tSlot, 108 + port, hartRawBytes);
                    Thread.Sleep(this.minTime);
                    ret = MtxpConnector.DoService(MtxpServiceId.GetStreamData,new[] { slot, (byte)(port & 0xFF), (byte)(port / 0xFF) });
                    // As in the async form, the first GetStreamData that does not throw ends phase
                    // one.
                    break;
                }
                catch (BrarivikException ex)
                {
                    if (ex.ErrorCode == MtxpComErrorCodes.Common)
                        Thread.Sleep(this.minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.Common);
                }
            } while (DateTime.Now < myTimeout);

            // The deadline restarts for phase two, so the total time can approach twice the
            // timeout.
            if (timeout == 0)
                myTimeout = DateTime.Now.AddMilliseconds(gTimeout);
            else
                myTimeout = DateTime.Now.AddMilliseconds(timeout);

            ret = new byte[501];
            do
            {
                try
                {
                    WriteSlotIndex(tSlot, 108 + port, new byte[0]);

                    // Fixed 100 ms settle time between the empty write and each poll.
                    Thread.Sleep(100);
                    ret = MtxpConnector.DoService(MtxpServiceId.GetStreamData,new[] { slot, (byte)(port & 0xFF), (byte)(port / 0xFF) });
                    if (ret[0] + ret[1] * 256 != 8191)
                        return ret.Skip(2).ToArray();
                }
                catch (BrarivikException ex)
                {
                    if (ex.ErrorCode == MtxpComErrorCodes.Common)
                        Thread.Sleep(this.minTime);
                    else
                        throw new BrarivikException("DoService GetStreamData", MtxpComErrorCodes.Common);
                }
            } while (DateTime.Now < myTimeout);
            // Reached only after the phase-two deadline passes without a status other than 8191.
            throw new BrarivikException("HART Error " + ret[4].ToString("X") + ret[5].ToString("X"),
                MtxpComErrorCodes.Common);
        }



        /// <summary>
        ///     turns a byte array into a hex string
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private static string ByteArrayToHexString(byte[] bytes)
        {
            // BitConverter gives "0A-FF" for {0x0A, 0xFF}; removing the dashes yields "0AFF".
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        /// <summary>
        ///     Build a HART cmd
        /// </summary>
        /// <param name="cmd">cmd to build</param>
        /// <param name="respponse0">return of one successfull HART cmd</param>
        /// <param name="data">data bytes of the command</param>
        /// <returns>Complete com bytes to use in the HartCommRaw function</returns>
        public byte[] HartCmdBuilder(byte cmd, byte[] respponse0, byte[] data)
        {
            // Eight header bytes plus one check byte come before and after the data, so a command
            // with no data is 9 bytes long.
            var sendBytes = new byte[data.Length + 9];

            sendBytes[0] = 0x82;
            // Address bytes are copied from bytes 8, 9, 16, 17 and 18 of the earlier reply, so
            // respponse0 must be at least 19 bytes long. The first address byte also gets its top
            // bit set.
            sendBytes[1] = (byte)(respponse0[8] | 0x80);
            sendBytes[2] = respponse0[9];
            sendBytes[3] = respponse0[16];
            sendBytes[4] = respponse0[17];
            sendBytes[5] = respponse0[18];
            sendBytes[6] = (cmd);
            // The count is a single byte, so data longer than 255 bytes gets a truncated count.
            sendBytes[7] = (byte)(data.Length);
            for (var i = 0; i < data.Length; i++)
                sendBytes[8 + i] = data[i];


            byte check = 0;
            // The check is the XOR of every byte before it, including 0x82. With all address bytes
            // zero, command 0 and no data, the check is 0x82 ^ 0x80 = 0x02.
            for (var i = 0; i < data.Length + 8; i++)
                check ^= sendBytes[i];

            // The check byte goes last, right after the data.
            sendBytes[data.Length + 8] = check;

            return sendBytes;
        }
    }

    #endregion
}
