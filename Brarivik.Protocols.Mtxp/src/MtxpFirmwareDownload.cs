/*
 * Sends a byte image to a device over MTXP as a three-stage transfer: a start command carrying the
 * image length, the image in 256-byte data commands, and an end command. One boolean field records
 * whether a download is running, lets AbortDownloadArgeeProgram stop the transfer before its next
 * step, and becomes the result. Each step runs only while that flag is set. A missing reply, or a
 * non-Ok reply to a data or end command, clears the flag and so skips every later step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Mtxp.FrameConverter;

namespace Brarivik.Protocols.Mtxp
{
    public class MtxpFirmwareDownload
    {
        private MtxpCommunication _mtxpCommunication;
        /// <summary>
        /// Set at the start of DownloadArgeeProgram and cleared by any failed step or by
        /// AbortDownloadArgeeProgram; its value after the end command is the method's return value.
        /// </summary>
        private bool _isArgeeProgramDownloadRunning = false;

        /// <summary>
        /// Service codes for the start, data and end commands, sent in that order.
        /// </summary>
        ushort _srvGwDownloadImageStartCommand = 0x0120;
        ushort _srvGwDownloadImageCommand = 0x0121;
        ushort _srvGwDownloadImageEndCommand = 0x0122;

        private int _waitForResponseTimeInMs = 100; // default value for all commands

        /// <summary>
        /// Used only for the end command; every other command waits 100 ms.
        /// </summary>
        private int _waitForResponseImageEndTimeInMs = 1000; // higher default value, because FPGA needs some time
        private static ILog _log = LogManager.GetLogger(typeof(MtxpFirmwareDownload));

        public MtxpFirmwareDownload(MtxpCommunication mtxpCommunication)
        {
            _mtxpCommunication = mtxpCommunication; 
        }

        /// <summary>
        /// Clears the running flag so that a download in progress sends no further data packet and
        /// no end command, and then returns false.
        /// </summary>
        public void AbortDownloadArgeeProgram()
        {
            _isArgeeProgramDownloadRunning = false;
        }

        public bool IsArgeeProgramDownloadRunning
        {
            get
            {
                return _isArgeeProgramDownloadRunning;
            }
        }


        /// <summary>
        /// DownloadArgeeProgram download Argee program data to the device
        /// </summary>
        /// <param name="programData">FPGA bit stream data</param>
        /// <returns>True if the download was successful</returns>
        public bool DownloadArgeeProgram(byte[] programData)
        {
            // The flag is set before the null check, so it is reset again before the exception is
            // thrown.
            _isArgeeProgramDownloadRunning = true;

            if (programData == null)
            {
                _isArgeeProgramDownloadRunning = false;
                throw new ArgumentNullException("programmData is null");
            }

            // The start payload is the image length as four bytes in the platform's byte order,
            // then four fixed bytes; a 600-byte image on a little-endian host gives 58 02 00 00
            // followed by 00 00 04 00.
            List<byte> startByteArray = BitConverter.GetBytes(Convert.ToUInt32(programData.Length)).ToList();
            startByteArray.AddRange(new byte[] { 0x00, 0x00, 0x04, 0x00 });

            MtxpFrame downloadStartMtxpFrame = _mtxpCommunication.Send(_srvGwDownloadImageStartCommand, startByteArray.ToArray(), _waitForResponseTimeInMs);
            // A missing start reply stops the download, but a non-Ok start reply is only logged
            // and the transfer goes on.
            if (downloadStartMtxpFrame == null)
            {
                _isArgeeProgramDownloadRunning = false;
            }

            if (downloadStartMtxpFrame != null && downloadStartMtxpFrame.ResponseStatus != MtxpFrame.ResponseStatusType.Ok)
            {
                _log.Warn("_SRV_GW_DOWNLOAD_IMAGE_START_command returned response code: " + downloadStartMtxpFrame.ResponseStatus.ToString());
            }

            if (downloadStartMtxpFrame == null)
            {
                _log.Warn("downloadStartMtxpFrame is null!");
            }

            // The image goes out in slices of 256 bytes: 600 bytes give packets of 256, 256 and
            // 88.
            Packetizer<byte> packetizer = new Packetizer<byte>(programData.ToList(), 256);

            // special case for TUCC-184, need to check if the device also accept an empty _SRV_GW_DOWNLOAD_IMAGE package
            if (_isArgeeProgramDownloadRunning && programData.Length == 0)
            {
                // An empty image yields no packet from the packetizer, so one empty data command
                // is sent in its place; a missing or non-Ok reply ends the download as a failure.
                MtxpFrame downloadImageMtxpFrame;
                downloadImageMtxpFrame = _mtxpCommunication.Send(_srvGwDownloadImageCommand, new byte[0], _waitForResponseTimeInMs);
                if (downloadImageMtxpFrame == null)
                {
                    _isArgeeProgramDownloadRunning = false;
                }

                if (downloadImageMtxpFrame != null && downloadImageMtxpFrame.ResponseStatus != MtxpFrame.ResponseStatusType.Ok)
                {
                    _log.Warn("_SRV_GW_DOWNLOAD_IMAGE_command returned response code: " + downloadImageMtxpFrame.ResponseStatus.ToString());
                    _isArgeeProgramDownloadRunning = false;
                }
            }

            // The flag is checked before each packet, so a failure or an abort stops the transfer
            // after the packet in flight.
            while (_isArgeeProgramDownloadRunning && packetizer.NextPacketAvailable)
            {
                byte[] packet = packetizer.TakeNextPacket.ToArray();

                MtxpFrame downloadImageMtxpFrame;
                downloadImageMtxpFrame = _mtxpCommunication.Send(_srvGwDownloadImageCommand, packet, _waitForResponseTimeInMs);
                if (downloadImageMtxpFrame == null)
                {
                    _isArgeeProgramDownloadRunning = false;
                }

                if (downloadImageMtxpFrame != null && downloadImageMtxpFrame.ResponseStatus != MtxpFrame.ResponseStatusType.Ok)
                {
                    _log.Warn("_SRV_GW_DOWNLOAD_IMAGE_command returned response code: " + downloadImageMtxpFrame.ResponseStatus.ToString());
                    _isArgeeProgramDownloadRunning = false;
                }
            }

            // The end command is sent only if every earlier step kept the flag set.
            if (_isArgeeProgramDownloadRunning)
            {
                MtxpFrame downloadEndMtxpFrame = _mtxpCommunication.Send(_srvGwDownloadImageEndCommand, new byte[0], _waitForResponseImageEndTimeInMs);
                if (downloadEndMtxpFrame == null)
                {
                    _isArgeeProgramDownloadRunning = false;
                }

                if (downloadEndMtxpFrame != null && downloadEndMtxpFrame.ResponseStatus != MtxpFrame.ResponseStatusType.Ok)
                {
                    _log.Warn("_SRV_GW_DOWNLOAD_IMAGE_END_command_ returned response code: " + downloadEndMtxpFrame.ResponseStatus.ToString());
                    _isArgeeProgramDownloadRunning = false;
                }
            }

            // The flag is cleared after its value is taken as the result, so
            // IsArgeeProgramDownloadRunning reads false once the method returns.
            bool success = _isArgeeProgramDownloadRunning;
            _isArgeeProgramDownloadRunning = false;

            return success;
        }

    }
}
