/*
 * Exchanges MTXP frames over an IHardwareCommunication transport: a frame, or a service id plus
 * payload built into one, is converted to bytes and sent with a response timeout, and the reply
 * bytes are converted back into a frame. Dispose disconnects the transport.
 */
using System;
using System.Collections.Concurrent;
using Brarivik.Common.Logging;
using Brarivik.Common.Types;
using Brarivik.Protocols.Mtxp.FrameConverter;

namespace Brarivik.Protocols.Mtxp
{
    public class MtxpCommunication : IMtxpCommunication, IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// Swapping the transport affects later Send calls, and Dispose disconnects whichever
        /// transport is set at that time.
        /// </summary>
        public IHardwareCommunication TcpCommunication
        {
            get { return _hardwareCommunication; }
            set { _hardwareCommunication = value; }
        }
        private static ILog _log = LogManager.GetLogger(typeof(MtxpCommunication));

        private IHardwareCommunication _hardwareCommunication;

        private MtxpFrameConverter _mtxpFrameConverter = new MtxpFrameConverter();

        public MtxpCommunication(IHardwareCommunication hardwareCommunication)
        {
            _hardwareCommunication = hardwareCommunication;
        }

        /// <summary>
        /// Builds the frame from service and data, then uses the frame overload.
        /// </summary>
        public MtxpFrame Send(ushort service, byte[] data, int msToWaitForResponse)
        {
            MtxpFrame send = _mtxpFrameConverter.CreateMtxpFrame(service, data);
            return Send(send, msToWaitForResponse);
        }

        public MtxpFrame Send(MtxpFrame mtxpFrame, int msToWaitForResponse)
        {
            var putSendRequestInQueue = _mtxpFrameConverter.ConvertMtxpFrameToByteArray(mtxpFrame);

            byte[] receive = null;
            try
            {
                receive = _hardwareCommunication.Send(putSendRequestInQueue, msToWaitForResponse);
            }
            catch (Exception exception)
            {
                _log.Error("Sending via TCP failed: " + exception);
            }

            return _mtxpFrameConverter.ConvertByteArrayToMtxpFrame(receive);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so Disconnect runs at most once.
            if(_disposed)
            {
                return;
            }

            if(disposing)
            {
                // Only an explicit Dispose disconnects, and a null transport is skipped.
                _hardwareCommunication?.Disconnect();
            }

            _disposed = true;
        }
    }
}
