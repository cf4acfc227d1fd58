/*
 * Holds one fast-channel frame's data as a nibble array plus one auxiliary nibble, and converts it
 * to and from packed bytes that hold two nibbles each. When the nibble count is odd, the auxiliary
 * nibble fills the second half of the last packed byte, so packing and unpacking carry it through.
 * Assigning DataNibbles clears the auxiliary nibble, which is why unpacking sets the array first
 * and the auxiliary nibble after.
 */
using System.Diagnostics;
using System.Linq;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.FrameMessages
{
    public class FastMessage : Message
    {
        public const int cErrorStatus = -1;
        
        /// <summary>
        /// Recomputed on each read, so changing IsErrorFrame later also changes the reported type.
        /// </summary>
        public override SENTFrameType FrameType =>
            IsErrorFrame ? SENTFrameType.FastError : SENTFrameType.Fast;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mStatus;

        public int Status
        {
            get => mStatus;
            set => mStatus = value;
        }

        private byte[] mDataNibbles;

        public byte[] DataNibbles
        {
            get => mDataNibbles;
            // Replacing the array drops any auxiliary nibble that was paired with the old array's
            // last entry.
            set
            {
                mDataNibbles = value;
                mAuxDataNibble = 0;
            }
        }

        private byte mAuxDataNibble;

        public byte AuxDataNibble
        {
            get => mAuxDataNibble;
            private set => mAuxDataNibble = value;
        }
    
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FastFrameFramingErrorCode? mErrorCode;

        public FastFrameFramingErrorCode? ErrorCode
        {
            get => mErrorCode;
            set => mErrorCode = value;
        }

        public FastMessage(bool isErrorFrame, Direction direction, ChannelId messageChannelId)
            : base(isErrorFrame, direction, messageChannelId)
        {
            mAuxDataNibble = 0;
        }

        /// <summary>
        /// Swaps each adjacent pair in place, 0 with 1, 2 with 3 and so on, and with an odd count
        /// the last nibble trades places with the auxiliary nibble. Example: [1,2,3] with aux 0
        /// becomes [2,1,0] with aux 3. DataNibbles must be set first.
        /// </summary>
        public void SwapDataNibbles()
        {
            var halfDataLen = DataNibbles.Length / 2;
            
            for (var i = 0; i < halfDataLen; ++i)
            {
                var temp = DataNibbles[i * 2];
                DataNibbles[i * 2] = DataNibbles[i * 2 + 1];
                DataNibbles[i * 2 + 1] = temp;
            }

            if (DataNibbles.Length.IsOdd())
            {
                var temp = mAuxDataNibble;

                mAuxDataNibble = DataNibbles[DataNibbles.Length - 1];
                DataNibbles[DataNibbles.Length - 1] = temp;
            }
        }

        /// <summary>
        /// Returns ceil(n/2) bytes, so 5 nibbles give 2 bytes from full pairs plus a third byte
        /// built from nibble 4 and the auxiliary nibble. Each even-index nibble goes through the
        /// first mask and each odd-index one through the second.
        /// </summary>
        public byte[] GetPackedDataNibbles()
        {
            var halfDataLen = DataNibbles.Length / 2;
            var halfDataLenFloor = halfDataLen;

            if (DataNibbles.Length.IsOdd())
            {
                ++halfDataLen;
            }
            
            var packedDataNibbles = new byte[halfDataLen];

            for (var i = 0; i < halfDataLenFloor; ++i)
            {
                packedDataNibbles[i] = (byte)(
                    DataNibbles[i * 2].ShiftWithMask(cFirstNibbleMask) |
                    DataNibbles[i * 2 + 1].ShiftWithMask(cSecondNibbleMask));
            }

            if (DataNibbles.Length.IsOdd())
            {
                packedDataNibbles[halfDataLen - 1] = (byte)(
                    DataNibbles.Last().ShiftWithMask(cFirstNibbleMask) |
                    mAuxDataNibble.ShiftWithMask(cSecondNibbleMask));
            }

            return packedDataNibbles;
        }

        /// <summary>
        /// packedDataNibbles needs at least ceil(numDataNibbles/2) bytes or indexing throws, and a
        /// numDataNibbles of 0 leaves an empty array with aux 0.
        /// </summary>
        public void UnpackAndApplyDataNibbles(byte[] packedDataNibbles, int numDataNibbles)
        {
            DataNibbles = new byte[numDataNibbles];
            AuxDataNibble = 0;

            var halfDataLen = DataNibbles.Length / 2;

            for (var i = 0; i < halfDataLen; ++i)
            {
                var packedByte = packedDataNibbles[i];

                DataNibbles[i * 2] = packedByte.GetMaskedData(cFirstNibbleMask);
                DataNibbles[i * 2 + 1] = packedByte.GetMaskedData(cSecondNibbleMask);
            }

            if (numDataNibbles.IsOdd())
            {
                // Takes the byte at index numDataNibbles / 2, so the input may be longer than the
                // packed length.
                var packedByte = packedDataNibbles[numDataNibbles / 2];

                DataNibbles[DataNibbles.Length - 1] = packedByte.GetMaskedData(cFirstNibbleMask);
                AuxDataNibble = packedByte.GetMaskedData(cSecondNibbleMask);
            }
        }
    }

}
