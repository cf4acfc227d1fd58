/*
 * Sends and receives messages over a Kvaser CAN interface. Each outgoing message becomes one frame
 * on TXId, sent as classic CAN or CAN FD with a standard or extended identifier; its first data
 * byte is the message id and the payload follows. Incoming frames are kept only when their
 * identifier equals RXId and their frame kind and extended flag match the RX settings. In those
 * frames, the first byte is read back as the message id and the rest becomes the response body. A
 * timer is added per id before sending and removed when a frame with that id is received.
 */
using TorvoTo.InterfaceDrivers.Common;
using TorvoTo.InterfaceDrivers.Kvaser;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.Utils;
using NLog;
using System;
using System.Collections.Generic;
using System.Timers;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
    public class CAN : Port
    {
        public const uint cDefaultRXId = 0x321;
        public const uint cDefaultTXId = 0x123;

        private KvaserCanInterface kvaserCANInterface;

        public uint TXId { get; set; } = cDefaultTXId;
        public bool TXExtId { get; set; } = false;
        public bool TXCANFD { get; set; } = false;

        public uint RXId { get; set; } = cDefaultRXId;
        public bool RXExtId { get; set; } = false;
        public bool RXCANFD { get; set; } = false;



        /// <summary>
        /// Write-only; the value is handed straight to the Kvaser interface.
        /// </summary>
        public CanInterfaceConfig CANInterfaceConfig { set { kvaserCANInterface.Configuration = value; } }

        public override string PortName => kvaserCANInterface.Name;
        /// <summary>
        /// Reports connected only when the interface is both connected and open.
        /// </summary>
        public override bool IsConnected => kvaserCANInterface.IsConnected && kvaserCANInterface.IsOpen;

        public CAN(KvaserCanInterface kvaserCANInterface)
        {
            this.kvaserCANInterface = kvaserCANInterface;

            // From here on, every received frame reaches the handler, which does its own filtering
            // by the RX settings.
            kvaserCANInterface.FrameReceived += KvaserCANInterface_FrameReceived;

        }

        public override async System.Threading.Tasks.Task<bool> Connect()
        {
            // Open must succeed before Connect is tried; if either step fails, false is returned
            // and no IsConnected change is raised.
            InterfaceResult result = kvaserCANInterface.Open();
            if (result != InterfaceResult.Ok)
            {
                return false;
            }
            if (kvaserCANInterface.Connect() != InterfaceResult.Ok)
            {
                return false;
            }

            InvokePropertyChanged(nameof(IsConnected));
            return true;
        }

        public override void Disconnect()
        {
            // Any exception during teardown is swallowed, and the finally block still raises the
            // IsConnected change.
            try
            {
                ClearTimers();
                if (kvaserCANInterface != null)
                {
                    // Each step runs only if the interface is in that state, disconnecting before
                    // closing, the reverse of Connect.
                    if (kvaserCANInterface.IsConnected) kvaserCANInterface.Disconnect();
                    if (kvaserCANInterface.IsOpen) kvaserCANInterface.Close();
                }
            }
            catch (Exception)
            {
                //do nothing...
            }
            finally
            {
                InvokePropertyChanged(nameof(IsConnected));
            }
        }

        public override string ToString() => PortName;

        protected override bool InternalSend(MessageId id, byte[] data)
        {
            List<byte> payload = new List<byte>(data);
            // Prefixes the message id, for example id 0x05 with data {0xA0, 0xB1} gives the
            // payload {0x05, 0xA0, 0xB1}.
            payload.Insert(0, (byte)id);

            FrameBase frame;
            if (TXCANFD)
            {
                frame = new CanFDFrame((int)TXId, payload.ToArray())
                {
                    IsExtended = TXExtId
                };
            }
            else
            {
                frame = new CanFrame((int)TXId, payload.ToArray())
                {
                    IsExtended = TXExtId
                };
            }

            // The timer is added before transmitting; on failure TransmittingFailed is raised and
            // false returned, and the timer is not removed here.
            AddTimer(id);
            if (kvaserCANInterface.TransmitFrame(frame) == InterfaceResult.Ok)
            {
                return true;
            }
            else
            {
                InvokeTransmittingFailed();
                return false;
            }
        }

        private void KvaserCANInterface_FrameReceived(FrameBase frame)
        {
            // Frames on any other identifier are dropped before their type is checked.
            if (frame.Identifier != RXId) return;

            if (frame is CanFrame canFrame)
            {
                // A classic frame is dropped when FD is expected, and an FD frame when classic is
                // expected; both kinds need a matching extended flag. A frame of any other type
                // skips both checks.
                if (RXCANFD || canFrame.IsExtended != RXExtId)
                {
                    return;
                }
            }
            else if(frame is CanFDFrame canFDFrame)
            {
                if (!RXCANFD || canFDFrame.IsExtended != RXExtId)
                {
                    return;
                }
            }

            var bytes = Array.Empty<byte>();
            // Data {0x05, 0xA0, 0xB1} yields id 0x05 and body {0xA0, 0xB1}, while Data {0x05}
            // yields an empty body.
            var id = (MessageId)frame.Data[0];
            if (frame.Data.Length > 1)
            {
                bytes = frame.Data.SubArray(1, frame.Data.Length - 1);
            }
            // The id's timer is removed before the message is passed on to subscribers.
            RemoveTimer(id);
            InvokeMessageReceived(ResponseMessage.Create(id, bytes));
        }
    }
}
