using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarivik.Argee.Parser
{
    /// <summary>
    /// Parser for ARGEE program files of the older generation. They are laid out like the V3 files
    /// (ArgeeV3Parser: a 12-byte header whose first four bytes give the file version, bytes 8-9 the
    /// object count, then 12-byte object headers with little-endian fields) and marked by the file
    /// version 32.255.255.255. The V3 parser reads the objects; this one takes the files it refuses
    /// for their version alone.
    /// </summary>
    public class ArgeeV2Parser
    {
        private static readonly Version ArgeeV2FileVersion = new Version(32, 255, 255, 255);
        private static readonly Version ArgeeV3FileVersion = new Version(48, 255, 255, 255);

        public static bool TryParse(List<byte> argeeV2Bytes, out ArgeeProgram program)
        {
            program = new ArgeeProgram();
            if (argeeV2Bytes.Count < 4)
                return false;

            var fileVersion = new Version(argeeV2Bytes[3], argeeV2Bytes[2], argeeV2Bytes[1], argeeV2Bytes[0]);
            if (fileVersion != ArgeeV2FileVersion)
                return false;

            // The V3 version in place of the V2 one lets the V3 parser read the same layout.
            var asV3 = new List<byte>(argeeV2Bytes);
            asV3[0] = (byte)ArgeeV3FileVersion.Revision;
            asV3[1] = (byte)ArgeeV3FileVersion.Build;
            asV3[2] = (byte)ArgeeV3FileVersion.Minor;
            asV3[3] = (byte)ArgeeV3FileVersion.Major;
            return ArgeeV3Parser.TryParse(asV3, out program);
        }
    }
}
