/*
 * Defines the byte transport each adapter supplies and builds the MTXP request/reply exchange on
 * top of it. A frame is converted to bytes and sent. The reply is read in three steps: a 5-byte
 * header (start code 0xAA, 16-bit service at offset 1, 16-bit data length at offset 3), then the
 * data, then a 2-byte CRC, with numbers read in the machine's byte order by BitConverter.
 * CheckMtxpFrame then compares the reply's service with the request's and decodes its status bits.
 * Timeouts live in three properties that ChangeTimings sets from presets.
 */
using System;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Extensions;
using Brarivik.Protocols.Mtxp.FrameConverter;

namespace Brarivik.Protocols.Mtxp.Connector.Adapter
{
    public abstract class ComAdapterBase
    {
        public abstract Task ConnectAsync();

        public abstract void SendBytes(byte[] aBuffer);

        public abstract Task SendBytesAsync(byte[] aBuffer);

        public abstract byte[] ReceiveBytes(int count);

        public abstract Task<byte[]> ReceiveBytesAsync(int count);

        protected readonly MtxpFrameConverter _mtxpFrameConverter = new MtxpFrameConverter();

        /// <summary>
        /// ChangeTimings is virtual and runs here before any derived constructor body, so every
        /// adapter starts with the default 2000 ms timeouts.
        /// </summary>
        protected ComAdapterBase()
        {
            ChangeTimings();
        }

        /// <summary>
        /// Blocks on ConnectAsync for at most ConnectionTimeout ms; a failure inside it surfaces as
        /// the first inner exception rather than as an AggregateException.
        /// </summary>
        public virtual void Connect()
        {
            try
            {
                // Waits at most ConnectionTimeout ms; if the connect task is still running, this
                // throws a timeout error.
                if (!ConnectAsync().Wait(ConnectionTimeout))
                {
                    throw new BrarivikProtocolException("Timeout while connecting");
                }
            }
            catch (AggregateException ae)
            {
                if (ae.InnerExceptions != null)
                {
                    throw ae.InnerException;
                }
                else
                {
                    throw new Exception("unknown exception while connecting");
                }
            }
        }

        public virtual void Disconnect()
        {
        }

        /// <summary>
        /// Fast sets 500 ms for all three timeouts and Default sets 2000 ms. FirmwareDownload sets
        /// 5000 ms for connect and 3000 ms for send and receive, while UserDefined and Download
        /// apply the passed values.
        /// </summary>
        public virtual void ChangeTimings(MtxpTimings timingSetting = MtxpTimings.Default, int readTimeout = -1, int writeTimeout = -1, int connectTimeout = -1)
        {
            switch (timingSetting)
            {
                case MtxpTimings.Fast:
                    SetFastTimings();
                    break;

                case MtxpTimings.UserDefined:
                case MtxpTimings.Download:
                    SetUserDefinedTimings(readTimeout, writeTimeout, connectTimeout);
                    break;

                case MtxpTimings.FirmwareDownload:
                    SetFirmwareDownloadTimings();
                    break;

                case MtxpTimings.Default:
                    SetDefaultTimings();
                    break;
            }
        }

        /// <summary>
        /// Starts from the defaults and overrides only non-negative arguments; for example,
        /// readTimeout 4000 with the rest at -1 gives 4000 ms for receive and 2000 ms for send and
        /// connect.
        /// </summary>
        protected virtual void SetUserDefinedTimings(int readTimeout = -1, int writeTimeout = -1, int connectTimeout = -1)
        {
            SetDefaultTimings();
            if (readTimeout >= 0)
            {
                ReceiveTimeout = readTimeout;
            }

            if (writeTimeout >= 0)
            {
                SendTimeout = writeTimeout;
            }

            if (connectTimeout >= 0)
            {
                ConnectionTimeout = connectTimeout;
            }
        }

        /// <summary>
        /// switch between async (non blocking read) mode and blocking mode
        ///
        /// to be overridden in inheriting classes when needed
        /// affect only Ethernet (TCP) connections, yet, default do nothing
        /// </summary>
        /// <param name="inAsyncMode"></param>
        internal virtual void SwitchAsyncMode(bool inAsyncMode)
        {
        }

        protected void SetFastTimings()
        {
            ConnectionTimeout = 500;
            ReceiveTimeout = 500;
            SendTimeout = 500;
        }

        protected void SetDefaultTimings()
        {
            ConnectionTimeout = 2000;
            ReceiveTimeout = 2000;
            SendTimeout = 2000;
        }

        protected void SetFirmwareDownloadTimings()
        {
            ConnectionTimeout = 5000;
            ReceiveTimeout = 3000;
            SendTimeout = 3000;
        }

        public virtual int ConnectionTimeout { get; set; }

        public virtual int ReceiveTimeout { get; set; }

        public virtual int SendTimeout { get; set; }

        /// <summary>
        /// The low 14 bits of the service carry the id and the top two bits the reply status. For
        /// request 0x0101, 0x4101 passes, 0x4102 is an id mismatch, 0xC101 an exec error, 0x8101 an
        /// unknown command and 0x0101 not ok.
        /// </summary>
        protected virtual void CheckMtxpFrame(MtxpFrame aInputFrame, MtxpFrame aOutputFrame)
        {
            if ((aInputFrame.Service & 0x3FFF) != (aOutputFrame.Service & 0x3FFF))
            {
                throw new BrarivikProtocolException(
                        $"MTXP service-Id does not match received: {aInputFrame.Service:x8} <-> {aOutputFrame.Service:x8} - " +
                        $" DataLength: {aOutputFrame.DataLength}, Data: {aOutputFrame.Data.DebugOut()}"
                        , MtxpComErrorCodes.COM_PORT_STARTCODE_INCORRECT);
            }

            // Both status bits must be tested before the single 0x8000 test, which would also
            // match 0xC000.
            if ((aOutputFrame.Service & 0xC000) == 0xC000)
            {
                throw new BrarivikProtocolException("MTXP response with exec error");
            }

            if ((aOutputFrame.Service & 0x8000) == 0x8000)
            {
                throw new BrarivikUnknownCommandException("MTXP response with unknown cmd error"
                    , MtxpComErrorCodes.INCORRECT_COMMAND_ID);
            }

            if ((aOutputFrame.Service & 0x4000) == 0)
            {
                throw new BrarivikProtocolException("MTXP response not ok");
            }
        }

        protected internal virtual MtxpFrame SendAndReceiveMtxpFrame(MtxpFrame aFrame, bool aCheckFlag = true)
        {
            SendMtxpFrame(aFrame);
            var mtxpFrame = ReceiveMtxpFrame();
            // With aCheckFlag false the reply is returned without service or status checks.
            if (aCheckFlag)
            {
                CheckMtxpFrame(aFrame, mtxpFrame);
            }

            return mtxpFrame;
        }

        protected virtual void SendMtxpFrame(MtxpFrame aFrame)
        {
            var command = _mtxpFrameConverter.ConvertMtxpFrameToByteArray(aFrame);
            SendBytes(command);
        }

        protected internal virtual async Task<MtxpFrame> SendAndReceiveMtxpFrameAsync(MtxpFrame aFrame, bool aCheckFlag = true)
        {
            await SendMtxpFrameAsync(aFrame);

            var mtxpFrame = await ReceiveMtxpFrameAsync();
            if (aCheckFlag)
            {
                CheckMtxpFrame(aFrame, mtxpFrame);
            }

            return mtxpFrame;
        }

        protected virtual async Task SendMtxpFrameAsync(MtxpFrame aFrame)
        {
            var command = _mtxpFrameConverter.ConvertMtxpFrameToByteArray(aFrame);
            await SendBytesAsync(command);
        }

        protected virtual MtxpFrame ReceiveMtxpFrame()
        {
            try
            {
                byte[] mHeader = ReceiveBytes(5);   //HEADERLENGTH

                // A null header, as the Ethernet adapter returns on a receive timeout, or a short
                // one ends the read here.
                if (mHeader == null || mHeader.Length < 5)
                {
                    throw new BrarivikProtocolException("could not receive a valid mtxp-header", MtxpComErrorCodes.COM_PORT_CANT_READ);
                }

                byte mStart = mHeader[0];
                if (mStart != 0xAA)
                {
                    throw new BrarivikProtocolException("header startcode does not match", MtxpComErrorCodes.COM_PORT_CANT_READ);
                }
                var mService = BitConverter.ToUInt16(mHeader, 1);
                var mDataLength = BitConverter.ToUInt16(mHeader, 3);

                // Called after the header is accepted and before the body is read, so the Ethernet
                // adapter can send again once a reply has started.
                ResetWriteAgainFlag();

                // The length comes from a 16-bit field, so it ranges from 0 to 65535; a length of
                // 0 asks for zero bytes.
                var mData = ReceiveBytes(mDataLength);
                var mCrc = BitConverter.ToUInt16(ReceiveBytes(2), 0);    //CRCLENGTH

                return new MtxpFrame { StartCode = mStart, Service = mService, Data = mData, DataLength = mDataLength, Crc = mCrc };
            }
            catch (TimeoutException)
            {
                // A TimeoutException from a transport read, such as a serial port read, becomes a
                // protocol error.
                throw new BrarivikProtocolException("Timeout while reading serial data");
            }
        }

        protected virtual void ResetWriteAgainFlag()
        {
        }

        /// <summary>
        /// Follows the same steps as ReceiveMtxpFrame, but the header is not checked for null or
        /// length and no exception is translated.
        /// </summary>
        protected virtual async Task<MtxpFrame> ReceiveMtxpFrameAsync()
        {
            try
            {
                //// Read results and copy into MTXP-Frame
                byte[] mHeader = await ReceiveBytesAsync(5);   //HEADERLENGTH

                if (mHeader[0] != 0xAA)
                {
                    throw new BrarivikProtocolException("header startcode does not match", MtxpComErrorCodes.COM_PORT_CANT_READ);
                }

                ResetWriteAgainFlag();

                var mService = BitConverter.ToUInt16(mHeader, 1);
                var mDataLength = BitConverter.ToUInt16(mHeader, 3);

                var mData = await ReceiveBytesAsync(mDataLength);
                var mCrc = BitConverter.ToUInt16(await ReceiveBytesAsync(2), 0);    //CRCLENGTH

                return new MtxpFrame { Service = mService, Data = mData, DataLength = mDataLength, Crc = mCrc };
            }

            catch (Exception)
            {
                throw;
            }
        }
    }
}
