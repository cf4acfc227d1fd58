using System;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Ibtp;
using System.Linq;
using System.Collections.Generic;

namespace Brarivik.Features.BEEP.Communication
{
    public class BeepCommunication : IBeepCommunication, IDisposable
    {
        public struct BeepSlaves
        {
            public PhysicalAddress MacAddress;
            public Int16 NumModules;
            public Int32 OrderNum;
            public Int32 DeviceType;
            public Version VersionNum;
        }

        #region Members

        private static readonly ILog log = LogManager.GetLogger(typeof(BeepCommunication));

        private IbtpCommunication _ibtpCommunication;
        private Boolean _disposed;

        #endregion

        #region Constructors

        public BeepCommunication(IbtpCommunication ibtpCommunication)
        {
            _ibtpCommunication = ibtpCommunication;
            _ibtpCommunication.FoundNewIbtpFrameEventHandler += new FoundNewIbtpFrameEventDelegate(FoundNewIbtpFrameEventHandler);

            _beepGomObjectUids = new List<byte[]>
            {
              _uid_BEEP_COMMON,
              _uid_BEEP_COMMON_OPERATION_MODE,
              _uid_BEEP_MST_NUM_DISCOVERED_SLAVES,
              _uid_BEEP_MST_SCANLIST,
              _uid_BEEP_SLV_IO_MAC_ADDRESS,
              _uid_BEEP_SLV_SLAVE_ID
            };
        }

        #endregion

        #region UID BEEP

        private byte[] _uid_BEEP_COMMON = new byte[] { 0x00, 0x63, 0x00, 0x00 };

        private byte[] _uid_BEEP_COMMON_OPERATION_MODE = new byte[] { 0x00, 0x63, 0x00, 0x01 };
        
        private byte[] _uid_BEEP_MST_NUM_DISCOVERED_SLAVES = new byte[] { 0x00, 0x5A, 0x00, 0x02 };
        private byte[] _uid_BEEP_MST_SCANLIST = new byte[] { 0x00, 0x5A, 0x00, 0x06 };

        private byte[] _uid_BEEP_SLV_IO_MAC_ADDRESS = new byte[] { 0x00, 0x59, 0x00, 0x0A };
        private byte[] _uid_BEEP_SLV_SLAVE_ID = new byte[] { 0x00, 0x59, 0x00, 0x02 };

        private byte[] _uid_BEEP_MST_TOGGLE_NETWORK_WINK = new byte[] { 0x00, 0x5A, 0x00, 0x16 };
        #endregion

        #region IO objects
        private byte[] _uid_BEEP_COMMON_MASTER_ENABLED_OBJ = new byte[] { 0, 0x63, 00, 03 };
        private byte[] _uid_BEEP_MST_TRIGGER_DISCOVERY = new byte[] { 0, 0x5A, 00, 05 };
        #endregion

        #region Events

        public event FoundNewBeepDeviceEventDelegate FoundNewBeepDeviceEventHandler;
        public event ErrorMessagesEventDelegate ErrorMessagesEventHandler;

        #endregion

        #region BEEP API

        public bool IsBeepAvalible(PhysicalAddress macAddress, IPAddress deviceIpAddress)
        {
            Boolean result = false;
            DateTime startTime = DateTime.Now;
            _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Read, macAddress, deviceIpAddress, _uid_BEEP_COMMON, 0x4, 0, new Byte[0]);

            var searchFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, _uid_BEEP_COMMON, startTime);
            if (searchFrame != null)
            {
                result = searchFrame.GomData[0] == 1 ? true : false;
            }
            
            return result;
        }


        public bool GetNumOfSlaves(PhysicalAddress macAddress, IPAddress deviceIpAddress, out int numOfSlaves)
        {
            Boolean result = false;
            DateTime startTime = DateTime.Now;
            numOfSlaves = 0;
            try
            {
                _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Read, macAddress, deviceIpAddress, _uid_BEEP_MST_NUM_DISCOVERED_SLAVES, 0x4, 0, new Byte[1]);

                var searchFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, _uid_BEEP_MST_NUM_DISCOVERED_SLAVES, startTime);
                if (searchFrame != null && searchFrame.GomData.Length >= 4)
                {
                    numOfSlaves = (int)(searchFrame.GomData[0]);
                }
                result = true;
            }
            catch (Exception ex)
            {
                log.Warn(ex.ToString());
            }
            return result;
        }

       public bool TryGetSlaves(PhysicalAddress macAddress, IPAddress deviceIpAddress, out List<BeepSlaves> beepOfSlaves)
        {
            Boolean result = false;
            DateTime startTime = DateTime.Now;
            beepOfSlaves = null;
            try
            {
                if (GetNumOfSlaves(macAddress, deviceIpAddress, out var numOfSlaves))
                {
                    beepOfSlaves = new List<BeepSlaves>();

                    for (Int16 i= 0; i < numOfSlaves; i++)
                    {
                        _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Read, macAddress, deviceIpAddress, _uid_BEEP_MST_SCANLIST, 0x40, i, new Byte[0x40]);

                        var searchFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, _uid_BEEP_MST_SCANLIST, startTime);
                        if (searchFrame != null)
                        {
                            BeepSlaves slave = new BeepSlaves();
                            slave.MacAddress = new PhysicalAddress(searchFrame.GomData.Take(6).ToArray());
                            slave.NumModules = Convert.ToInt16(searchFrame.GomData[6] + (searchFrame.GomData[7] * 256));
                            Int32 orderNum = -1;
                            try { orderNum = Convert.ToInt32(searchFrame.GomData[8] + (searchFrame.GomData[9] * 256) + (searchFrame.GomData[10] * 65536L) + (searchFrame.GomData[11] * 16777216L)); }
                            catch (Exception) { }
                            slave.OrderNum = orderNum;
                            Int32 deviceType = -1;
                            try { deviceType = Convert.ToInt32(searchFrame.GomData[12] + (searchFrame.GomData[13] * 256) + (searchFrame.GomData[14] * 65536L) + (searchFrame.GomData[15] * 16777216L)); }
                            catch (Exception) { }
                            slave.DeviceType = deviceType;
                            Version versionNum = new Version(0,0,0,0);
                            try { versionNum = new Version(searchFrame.GomData[19], searchFrame.GomData[18], searchFrame.GomData[17], searchFrame.GomData[16]); }
                            catch (Exception) { }
                            slave.VersionNum = versionNum;
                            beepOfSlaves.Add(slave);
                        }
                    }
                }
                result = true;
            }
            catch (Exception ex)
            {
                log.Warn(ex.ToString());
            }
            return result;
        }

        public Boolean TryGetBeepMasterMac(PhysicalAddress macAddress, IPAddress deviceIpAddress, out PhysicalAddress beepMasterIpAddress)
        {
            Boolean result = false;
            DateTime startTime = DateTime.Now;
            _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Read, macAddress, deviceIpAddress, _uid_BEEP_SLV_IO_MAC_ADDRESS, 0x6, 0, new Byte[1]);

            var searchFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, _uid_BEEP_SLV_IO_MAC_ADDRESS, startTime);
            beepMasterIpAddress = null;
            if (searchFrame != null && searchFrame.GomData.Length >= 4)
            {
                try
                {
                    beepMasterIpAddress = new PhysicalAddress(searchFrame.GomData.Take(6).ToArray());
                    PhysicalAddress falseMac = PhysicalAddress.Parse("000000000000");
                    if (beepMasterIpAddress.Equals(falseMac))
                    {
                        beepMasterIpAddress = null;
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch
                {
                    log.Error("Could not parse " + BitConverter.ToString(searchFrame.GomData).Replace("-", "\x00A0").ToUpper() + " into an BEEP project title");
                }
            }
            return result;
        }

        public Boolean TryGetSlaveId(PhysicalAddress macAddress, IPAddress deviceIpAddress, out int beepSlaveId)
        {
            Boolean result = false;
            DateTime startTime = DateTime.Now;
            _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Read, macAddress, deviceIpAddress, _uid_BEEP_SLV_SLAVE_ID, 0x4, 0, new Byte[1]);

            var searchFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, _uid_BEEP_SLV_SLAVE_ID, startTime);
            beepSlaveId = 0;
            if (searchFrame != null && searchFrame.GomData.Length >= 4)
            {
                try
                {
                    beepSlaveId = searchFrame.GomData[0];
                    result = true;
                }
                catch
                {
                    log.Error("Could not parse " + BitConverter.ToString(searchFrame.GomData).Replace("-", "\x00A0").ToUpper() + " into an BEEP project title");
                }
            }
            return result;
        }

        public Boolean TryGetBeepOperationMode(PhysicalAddress macAddress, IPAddress deviceIpAddress, out TryGetBeepOperationModeResult beepOperationMode)
        {
            Boolean result = false;
            DateTime startTime = DateTime.Now;
            _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Read, macAddress, deviceIpAddress, _uid_BEEP_COMMON_OPERATION_MODE, 0x4, 0, new Byte[1]);

            var searchFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, _uid_BEEP_COMMON_OPERATION_MODE, startTime);
            beepOperationMode = TryGetBeepOperationModeResult.NotSet;
            if (searchFrame != null && searchFrame.GomData.Length >= 4)
            {
                try
                {
                    switch (searchFrame.GomData[0])
                    {
                        case 0: beepOperationMode = TryGetBeepOperationModeResult.NotSet; break;
                        case 1: beepOperationMode = TryGetBeepOperationModeResult.Master; break;
                        case 2: beepOperationMode = TryGetBeepOperationModeResult.Salve; break;
                    }
                    result = true;
                }
                catch
                {
                    log.Error("Could not parse " + BitConverter.ToString(searchFrame.GomData).Replace("-", "\x00A0").ToUpper() + " into an BEEP project title");
                }
            }
            return result;
        }
        public Boolean TrySetMaster(PhysicalAddress macAddress, IPAddress deviceIpAddress, MasterMode mode)
        {
            bool result = false;
            Byte[] gomData = new Byte[1];
            DateTime startTime = DateTime.Now;
            if (mode == MasterMode.Enable)
            {
                gomData[0] = 1;
            }

            _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Write, macAddress, deviceIpAddress, _uid_BEEP_COMMON_MASTER_ENABLED_OBJ, 0x4, 0, gomData);

            var searchFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, _uid_BEEP_COMMON_MASTER_ENABLED_OBJ, startTime);
            if (searchFrame != null && searchFrame.GomData.Length >= 4)
            {
                try
                {
                    result = true;
                }
                catch
                {
                    log.Error("Could not parse " + BitConverter.ToString(searchFrame.GomData).Replace("-", "\x00A0").ToUpper() + " into an BEEP project title");
                }
            }
            return result;
        }

        public Boolean TryDiscoverSlaves(PhysicalAddress macAddress, IPAddress deviceIpAddress)
        {
            Boolean result = false;
            DateTime startTime = DateTime.Now;
            _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Write, macAddress, deviceIpAddress, _uid_BEEP_MST_TRIGGER_DISCOVERY, 0x4, 0, new Byte[1]);
            var searchFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, _uid_BEEP_MST_TRIGGER_DISCOVERY, startTime);
            if (searchFrame != null && searchFrame.GomData.Length >= 4)
            {
                result = (searchFrame.GomData[0] == 1) ? true : false;
            }

            return result;
        }

        public bool Wink(PhysicalAddress macAddress, IPAddress deviceIpAddress)
        {
            Boolean result = false;
            DateTime startTime = DateTime.Now;
            _ibtpCommunication.GomObjectAccess(IbtpCommunication.GomObjectAccessType.Write, macAddress, deviceIpAddress, _uid_BEEP_MST_TOGGLE_NETWORK_WINK, 0x04, 0, new Byte[0]);
            var searchFrame = _ibtpCommunication.SearchIbtpFrameWithGomUid(macAddress, _uid_BEEP_MST_TOGGLE_NETWORK_WINK, startTime);
            if (searchFrame != null)
            {
                result = true;
            }
            return result;
        }
        #endregion

        #region Private methods

        private void FoundNewIbtpFrameEventHandler(object sender, IbtpFrameEventArgs e)
        {
            if (IsBeepGomObjectUid(e.IbtpFrame.GomUid) && FoundNewBeepDeviceEventHandler != null && e.IbtpFrame.Opcode != 3)
            {
                BeepDevice beepDevice = new BeepDevice();

                beepDevice.MacAddress = new PhysicalAddress(e.IbtpFrame.Mac);
                beepDevice.IpAddress = e.IbtpFrame.IpAddress;
                if (e.IbtpFrame.GomUid.SequenceEqual(_uid_BEEP_SLV_SLAVE_ID))
                {
                    beepDevice.SlaveOrderId = (int)(e.IbtpFrame.GomData[0]);
                }
                else if (e.IbtpFrame.GomUid.SequenceEqual(_uid_BEEP_SLV_IO_MAC_ADDRESS) && e.IbtpFrame.GomData.Length >= 6)
                {
                    PhysicalAddress beepMasterMacAddress = new PhysicalAddress(e.IbtpFrame.GomData.Take(6).ToArray());
                    if (!beepMasterMacAddress.Equals(new PhysicalAddress(new byte[6])))
                    {
                        beepDevice.MasterMacAddress = beepMasterMacAddress;
                    }
                }

                FoundNewBeepDeviceEventHandler(this, new BeepDeviceEventArgs(beepDevice));
            }
        }

        private bool IsBeepGomObjectUid(byte[] gomUidToTest)
        {
            bool result = false;

            for (int i = 0; !result && i < _beepGomObjectUids.Count; i++)
            {
                if (gomUidToTest.SequenceEqual(_beepGomObjectUids[i]))
                {
                    result = true;
                }
            }

            return result;
        }
        #endregion

        #region Gom Objects

        public enum MasterMode
        {
            Enable = 1,
            Disable = 0
        }

        public enum TryGetBeepOperationModeResult
        {
            Master = 1,
            Salve = 2,
            NotSet = 0
        }
        #endregion

        ~BeepCommunication()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean isDisposing)
        {
            if (_disposed == false)
            {
                if (isDisposing == true)
                {
                    _ibtpCommunication.FoundNewIbtpFrameEventHandler -= new FoundNewIbtpFrameEventDelegate(FoundNewIbtpFrameEventHandler);
                }
            }
            _disposed = true;
        }
        private List<byte[]> _beepGomObjectUids = new List<byte[]>();
    }
}
