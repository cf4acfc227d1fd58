// Stand-in for an MTXP gateway device: the values the device keeps; writes change them, reads return them.
using System;
using System.Collections.Generic;
using System.Text;

namespace MtxpDevice
{
    public class MtxpDeviceState
    {
        public string GatewayIdString = "BL20-E-GW-EN";
        public uint GatewayId = 0x0100801F;
        public string VersionString = "3.2.1.0";
        public byte[] GatewayVersion = { 3, 2, 1, 0 };
        public string BootFunctionIdString = "BOOT-TBEN";
        public byte[] BootVersion = { 1, 4, 0, 0 };
        public List<uint> ModuleIds = new List<uint> { 0x80475000, 0x807A0500 };
        public byte[] ModuleSwRev = { 1, 0, 1, 0 };
        public byte[] ModuleTyp = { 0x50, 0x47 };
        public byte[] ProcessIn = { 0x01, 0x00 };
        public byte[] ProcessOut = { 0x00, 0x00 };
        public byte[] Parameters = { 0x00, 0x00, 0x00, 0x00 };
        public byte[] Diagnostics = { 0x00, 0x00 };
        public byte[] StationAddress = { 127, 0, 0, 1 };
        public byte[] Mac = { 0x00, 0x07, 0x46, 0x11, 0x22, 0x33 };
        public byte OperatingMode = 1;
        public byte BaudrateIndex = 1;

        /// <summary>Web and ARGEE password; empty means the device is not locked.</summary>
        public string Password = "password";
        /// <summary>ARGEE password that gives read-only access (user level 2).</summary>
        public string ReadOnlyPassword = "readonly";
        public byte LoginResult;
        public byte ArgeeUserLevel;

        public string PrivilegedName = "";
        public int ResetCount;
        public DateTime StartTime = DateTime.Now;
        /// <summary>Error log entries: code and uptime in seconds.</summary>
        public List<Tuple<byte, uint>> ErrorLog = new List<Tuple<byte, uint>> { Tuple.Create((byte)0x01, 0u) };

        public byte[] Image = new byte[0];
        public uint ImageLength;
        public List<byte> ImageBuffer = new List<byte>();
        /// <summary>Memory address of the last image (-1: none given); ARGEE programs go to 0x40000.</summary>
        public int ImageAddress = -1;
        /// <summary>Flashing progress in percent after an image; each status read moves it on.</summary>
        public byte FlashProgress;
        public bool InBootloader;

        /// <summary>Bytes written by the hex loader, by absolute address.</summary>
        public SortedDictionary<uint, byte> HexMemory = new SortedDictionary<uint, byte>();
        public int HexRecordCount;
        /// <summary>DeBus readers behind the MTXP tunnel, by channel; open tunnels; answers waiting to be fetched.</summary>
        public Dictionary<ushort, DeBusReader.Reader> DebusReaders = new Dictionary<ushort, DeBusReader.Reader>();
        public HashSet<ushort> DebusTunnels = new HashSet<ushort>();
        public Dictionary<ushort, List<byte>> DebusOutput = new Dictionary<ushort, List<byte>>();

        /// <summary>Excom records by (slot on the wire, index).</summary>
        public Dictionary<Tuple<byte, ushort>, byte[]> ExcomRecords = new Dictionary<Tuple<byte, ushort>, byte[]>();
        /// <summary>HART field devices by (slot on the wire, port).</summary>
        public Dictionary<Tuple<byte, int>, HartDevice> HartDevices = new Dictionary<Tuple<byte, int>, HartDevice>();

        /// <summary>GOM objects by uid and instance.</summary>
        public Dictionary<Tuple<uint, ushort>, byte[]> Objects = new Dictionary<Tuple<uint, ushort>, byte[]>();

        public MtxpDeviceState()
        {
            SetObject(0x2D0001, 0, Encoding.ASCII.GetBytes("standin-device"));
            SetObject(0x271141, 0, new byte[] { 0x05, 0x80 });
            SetObject(0x060002, 0, BitConverter.GetBytes(2));
            SetObject(0x1C0010, 0, new byte[16]);
            SetObject(0x490000, 1, new byte[] { 0, 1, 9, 1 });
            SetObject(0x490011, 0, Encoding.ASCII.GetBytes("Standin program\0\0\0"));
            SetObject(0x1B0016, 0, BitConverter.GetBytes(6814100u));
        }

        public uint Uptime => (uint)(DateTime.Now - StartTime).TotalSeconds;

        public byte[] GetObject(uint uid, ushort instance)
        {
            return Objects.TryGetValue(Tuple.Create(uid, instance), out var value) ? value : null;
        }

        public void SetObject(uint uid, ushort instance, byte[] value)
        {
            Objects[Tuple.Create(uid, instance)] = value;
        }
    }
}
