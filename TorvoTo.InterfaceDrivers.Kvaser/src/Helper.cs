/*
 * Translates between the common frame objects and Canlib's integer message flags. The nested Flags
 * enum mirrors Canlib's flag bits, so a raw int from a read can be cast to it and tested bit by
 * bit, and bits for a write are OR-ed back into an int. Separate overloads handle classic and FD
 * frames because each frame type carries different properties.
 */
using TorvoTo.InterfaceDrivers.Common;
using System;

namespace TorvoTo.InterfaceDrivers.Kvaser
{
    public static class Helper
    {
        /// <summary>
        /// Each member takes its value straight from the Canlib constant, so casting the flags int
        /// in either direction keeps every bit unchanged, including bits that have no member here.
        /// </summary>
        [Flags]
        public enum Flags
        {
            /// <summary>
            /// Remote request frame
            /// </summary>
            RTR = global::Kvaser.CanLib.Canlib.canMSG_RTR,

            STD = global::Kvaser.CanLib.Canlib.canMSG_STD,

            /// <summary>
            /// Extended frame
            /// </summary>
            EXT = global::Kvaser.CanLib.Canlib.canMSG_EXT,

            WAKEUP = global::Kvaser.CanLib.Canlib.canMSG_WAKEUP,

            ERROR_FRAME = global::Kvaser.CanLib.Canlib.canMSG_ERROR_FRAME,

            FDF = global::Kvaser.CanLib.Canlib.canFDMSG_FDF,

            BRS = global::Kvaser.CanLib.Canlib.canFDMSG_BRS,

            ESI = global::Kvaser.CanLib.Canlib.canFDMSG_ESI
        }

        ///////////////////// FRAME EXTENSIONS /////////////////////
        public static void ResolveKvaserFlags(this CanFrame frame, int flags)
        {
            // Only the error, extended and remote bits are read; FD bits such as FDF or BRS in the
            // same int are ignored for a classic frame.
            frame.IsErrorFrame = ((Flags)flags).HasFlag(Flags.ERROR_FRAME);
            frame.IsExtended = ((Flags)flags).HasFlag(Flags.EXT);
            frame.IsRemote = ((Flags)flags).HasFlag(Flags.RTR);
        }
        public static void ResolveKvaserFlags(this CanFDFrame frame, int flags)
        {
            frame.IsErrorFrame = ((Flags)flags).HasFlag(Flags.ERROR_FRAME);
            frame.IsExtended = ((Flags)flags).HasFlag(Flags.EXT);
            // ESI is reported as IsErrorPassive and BRS as BitRateSwitch; the remote bit is not
            // read for an FD frame.
            frame.IsErrorPassive = ((Flags)flags).HasFlag(Flags.ESI);
            frame.BitRateSwitch = ((Flags)flags).HasFlag(Flags.BRS);
        }

        public static int GetKvaserFlags(this CanFrame frame)
        {
            // Starts from zero, so a frame with none of the three properties set is written with
            // no flags at all.
            int flags = 0;

            if (frame.IsErrorFrame) flags |= (int)Flags.ERROR_FRAME;
            if (frame.IsExtended) flags |= (int)Flags.EXT;
            if (frame.IsRemote) flags |= (int)Flags.RTR;

            return flags;
        }
        public static int GetKvaserFlags(this CanFDFrame frame)
        {
            int flags = 0;

            // FDF is set on every FD frame so Canlib sends it in FD format; for example an
            // extended frame with bit rate switching yields FDF | BRS | EXT. IsErrorPassive is not
            // written back.
            flags |= (int)Flags.FDF;
            if (frame.BitRateSwitch) flags |= (int)Flags.BRS;
            if (frame.IsErrorFrame) flags |= (int)Flags.ERROR_FRAME;
            if (frame.IsExtended) flags |= (int)Flags.EXT;

            return flags;
        }
    }
}
