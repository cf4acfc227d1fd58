using System;

namespace Brarivik.Argee.Parser
{
    public class GomObject
    {
        /// <summary>
        /// Kept big-endian so it can be compared directly with the parser's UID constants.
        /// </summary>
        public byte[] Uid { get; set; }
        
        public byte[] Instance { get; set; }
        
        /*
         * The 3 first bytes of the Data length.
         * The forth one is the HighByte of the Flags !
         */
        public int DataLength { get; set; }
        
        public byte[] Flags { get; set; }
        
        public byte[] Data { get; set; }

        /// <summary>
        /// Uid is an array, so this prints the type name and not the bytes.
        /// </summary>
        public override string ToString()
        {
            return Uid.ToString() + ": " + DataLength;
        }
    }
}
