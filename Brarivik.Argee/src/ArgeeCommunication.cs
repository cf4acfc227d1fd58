using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Ibtp;

namespace Brarivik.Argee
{
    /// <summary>
    /// ARGEE program state and lock state of a device, read as GOM objects over the IBTP
    /// communication of one adapter. Replies to these objects are also raised as
    /// FoundNewArgeeDeviceEventHandler.
    /// </summary>
    public class ArgeeCommunication
    {
        #region Fields

        private static readonly ILog log = LogManager.GetLogger(typeof(ArgeeCommunication));

        private readonly IbtpCommunication _ibtpCommunication;

        private readonly byte[] _uid_ARGEE_PROGRAM_RUNNING = { 0x00, 0x49, 0x00, 0x02 };
        private readonly byte[] _uid_ARGEE_IS_LOCKED = { 0x00, 0x49, 0x00, 0x12 };

        #endregion Fields

        #region Events

        public event FoundNewArgeeDeviceEventDelegate FoundNewArgeeDeviceEventHandler;

        #endregion Events

        #region Constructors

        public ArgeeCommunication(IbtpCommunication ibtpCommunication)
        {
            _ibtpCommunication = ibtpCommunication;
            _ibtpCommunication.FoundNewIbtpFrameEventHandler += FoundNewIbtpFrameEventHandler;
        }

        #endregion Constructors

        #region PublicMethods

        /// <summary>
        /// True when the ARGEE program runs, false when it is stopped, null without a reply.
        /// </summary>
        public bool? GetProgramState(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            return ReadFlag(macAddress, ipAddress, _uid_ARGEE_PROGRAM_RUNNING);
        }

        /// <summary>
        /// True when the ARGEE program is locked, false when not, null without a reply.
        /// </summary>
        public bool? SendIsLockedRequest(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            return ReadFlag(macAddress, ipAddress, _uid_ARGEE_IS_LOCKED);
        }

        #endregion PublicMethods

        #region PrivateMethods

        private bool? ReadFlag(PhysicalAddress macAddress, IPAddress ipAddress, byte[] gomUid)
        {
            // Replies reach the frame store only through the receive loop.
            if (!_ibtpCommunication.IbtpListeningStarted)
                _ibtpCommunication.BeginListening();

            var startTime = DateTime.Now;
            _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Read, macAddress, ipAddress, gomUid, 0x0004, 0x0000, new byte[0]);

            var ibtpFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, gomUid, startTime);
            if (ibtpFrame == null || ibtpFrame.Opcode != 0x02)
            {
                log.Debug($"No ARGEE reply for MAC = {macAddress}, IP = {ipAddress}");
                return null;
            }

            return ibtpFrame.GomData.FirstOrDefault() == 1;
        }

        private void FoundNewIbtpFrameEventHandler(object sender, IbtpFrameEventArgs e)
        {
            var frame = e.IbtpFrame;
            if (FoundNewArgeeDeviceEventHandler == null || frame.Opcode != 0x02)
                return;

            var argeeDevice = new ArgeeDevice
            {
                MacAddress = frame.MacPhysicalAddress,
                IpAddress = frame.IpAddress
            };

            if (frame.GomUid.SequenceEqual(_uid_ARGEE_PROGRAM_RUNNING))
                argeeDevice.IsProgramRunning = frame.GomData.FirstOrDefault() == 1;
            else if (frame.GomUid.SequenceEqual(_uid_ARGEE_IS_LOCKED))
                argeeDevice.IsLocked = frame.GomData.FirstOrDefault() == 1;
            else
                return;

            FoundNewArgeeDeviceEventHandler(this, new ArgeeDeviceEventArgs(argeeDevice));
        }

        #endregion PrivateMethods
    }
}
