// Stand-in for the tag side of a UHF RFID reader: answers the DeBus tag commands 0x83 (poll the field, or read the
// TID of one tag) and 0x88 (read/write a memory bank of one tag, optionally after an access password check) from the
// tags it holds. Answers are (command, error, data) as the reader sends them in its answer frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UhfTagReader
{
    /// <summary>A Gen2 tag: reserved bank (kill and access password), EPC bank (CRC, PC, EPC), TID and user memory
    /// (sized as the chip its TID names: maker 0x801, model 0x105, 32 words).</summary>
    public class Tag
    {
        public byte[] Reserved = new byte[8];
        public byte[] Tid = { 0xE2, 0x80, 0x11, 0x05, 0x20, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x01 };
        public byte[] User = new byte[64];
        public byte[] Epc;

        public Tag(byte[] epc) { Epc = epc; }

        public byte[] AccessPassword => Reserved.Skip(4).Take(4).ToArray();

        /// <summary>Contents of bank 0..3; bank 1 holds CRC (2 bytes), PC (2 bytes) and the EPC.</summary>
        public byte[] Bank(int bank)
        {
            switch (bank)
            {
                case 0: return Reserved;
                case 1: return new byte[] { 0x00, 0x00, (byte)(Epc.Length / 2 << 3), 0x00 }.Concat(Epc).ToArray();
                case 2: return Tid;
                case 3: return User;
                default: return null;
            }
        }

        public void Write(int bank, int address, byte[] data)
        {
            if (bank == 1)
            {
                var b = Bank(1);
                Array.Copy(data, 0, b, address, data.Length);
                Epc = b.Skip(4).ToArray();
                return;
            }
            Array.Copy(data, 0, Bank(bank), address, data.Length);
        }
    }

    public class TagReader
    {
        public const byte CmdPollOrRead = 0x83;
        public const byte CmdTagFound = 0x41;
        public const byte CmdTagAccess = 0x88;
        public const byte ErrNoTag = 0x01;
        public const byte ErrPassword = 0x83;
        public const byte ErrInvalidAddress = 0x27;
        public const byte ErrWrongTransponder = 0x82;
        public const byte ErrBadCommand = 0x20;

        /// <summary>Tags in the field; polls report them in turn.</summary>
        public List<Tag> Tags = new List<Tag>();
        public byte Antenna = 1;
        /// <summary>RSSI reported in polls, in 0.1 dBm.</summary>
        public short Rssi = -605;

        int _nextPoll;

        public bool Handles(int command) => command == CmdPollOrRead || command == CmdTagAccess;

        /// <summary>Answers a tag command: the command of the answer, its error byte and its data.</summary>
        public Tuple<byte, byte, byte[]> Answer(byte command, byte[] data)
        {
            data = data ?? new byte[0];
            if (command == CmdPollOrRead)
                return data.Length <= 3 ? Poll(data) : ReadTid(data);
            if (command == CmdTagAccess)
                return Access(data);
            return Tuple.Create(command, ErrBadCommand, new byte[0]);
        }

        // Frame: antenna, status, serial header (blocks, tag type, data type, block no, block size), EPC,
        // data header (blocks, flags, data type, block no, block size), data, then RSSI when flag bit 0 is set.
        Tuple<byte, byte, byte[]> Poll(byte[] request)
        {
            if (Tags.Count == 0)
                return Tuple.Create(CmdPollOrRead, ErrNoTag, new byte[0]);
            var tag = Tags[_nextPoll++ % Tags.Count];
            byte tagType = request.Length > 1 ? request[1] : (byte)0x10;
            var frame = new List<byte> { Antenna, 0x00, 1, tagType, 0x00, 2, (byte)tag.Epc.Length };
            frame.AddRange(tag.Epc);
            // tag data: the PC word (2 bytes, block 2) followed by the RSSI (flag 0x01)
            frame.AddRange(new byte[] { 1, 0x01, 0x80, 2, 2 });
            frame.AddRange(tag.Bank(1).Skip(2).Take(2));
            frame.AddRange(BitConverter.GetBytes(Rssi));
            return Tuple.Create(CmdPollOrRead, (byte)0, frame.ToArray());
        }

        // Request: block count, tag type, start block, EPC. Answer 0x41 with the tag's TID as tag data.
        Tuple<byte, byte, byte[]> ReadTid(byte[] request)
        {
            var epc = request.Skip(3).ToArray();
            var tag = Tags.FirstOrDefault(t => t.Epc.SequenceEqual(epc));
            if (tag == null)
                return Tuple.Create(CmdPollOrRead, ErrNoTag, new byte[0]);
            var frame = new List<byte> { Antenna, 0x00, 1, request[1], 0x00, 2, (byte)tag.Epc.Length };
            frame.AddRange(tag.Epc);
            frame.AddRange(new byte[] { request[0], request[1], 0x00, request[2], (byte)tag.Tid.Length });
            frame.AddRange(tag.Tid);
            return Tuple.Create(CmdTagFound, (byte)0, frame.ToArray());
        }

        // Request: tag type, EPC length, EPC, [0x01 0x04 password], subcommand (0x10 read, 0x11 write),
        // byte address, 0, bank, byte count, [data].
        Tuple<byte, byte, byte[]> Access(byte[] r)
        {
            int epcLength = r[1];
            var epc = r.Skip(2).Take(epcLength).ToArray();
            int pos = 2 + epcLength;
            byte[] password = null;
            if (r[pos] == 0x01)
            {
                password = r.Skip(pos + 2).Take(r[pos + 1]).ToArray();
                pos += 2 + r[pos + 1];
            }
            byte sub = r[pos];
            int address = r[pos + 1];
            int bank = r[pos + 3];
            int count = r[pos + 4];
            var tag = Tags.FirstOrDefault(t => t.Epc.SequenceEqual(epc));
            if (tag == null)
                return Tuple.Create(CmdTagAccess, ErrWrongTransponder, new[] { sub });
            if (tag.AccessPassword.Any(b => b != 0) && (password == null || !password.SequenceEqual(tag.AccessPassword)))
                return Tuple.Create(CmdTagAccess, ErrPassword, new byte[] { 0x01 });
            var memory = tag.Bank(bank);
            if (memory == null || address + count > memory.Length)
                return Tuple.Create(CmdTagAccess, ErrInvalidAddress, new[] { sub });
            if (sub == 0x10)
                return Tuple.Create(CmdTagAccess, (byte)0, new[] { sub, (byte)count }.Concat(memory.Skip(address).Take(count)).ToArray());
            if (sub == 0x11)
            {
                tag.Write(bank, address, r.Skip(pos + 5).Take(count).ToArray());
                return Tuple.Create(CmdTagAccess, (byte)0, new[] { sub });
            }
            return Tuple.Create(CmdTagAccess, ErrBadCommand, new[] { sub });
        }
    }
}
