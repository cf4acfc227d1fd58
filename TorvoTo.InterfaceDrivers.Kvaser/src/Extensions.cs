/*
 * Converts between this driver's common types and Canlib values: a Canlib status becomes an
 * InterfaceResult, and a BaudRate becomes the matching Canlib bitrate constant used for bus setup.
 */
using System;
using K = Kvaser.CanLib;
using TorvoTo.InterfaceDrivers.Common;

namespace TorvoTo.InterfaceDrivers.Kvaser
{
    public static class Extensions
    {
        public static InterfaceResult ResultTranslator(this K.Canlib.canStatus status)
        {
            switch (status)
            {
                case K.Canlib.canStatus.canOK: return InterfaceResult.Ok;
                // A canERR_NOMSG status, which Canlib returns when no frame arrived in time, is
                // reported as Timeout rather than Error, so callers can tell an idle bus from a
                // failure.
                case K.Canlib.canStatus.canERR_NOMSG: return InterfaceResult.Timeout;
                // Every other status maps to Error.
                default: return InterfaceResult.Error;
            }
        }

        public static int KvaserValue(this BaudRate baudRate)
        {
            switch (baudRate)
            {
                case BaudRate.BAUD_10kbit: return K.Canlib.canBITRATE_10K;
                case BaudRate.BAUD_50kbit: return K.Canlib.canBITRATE_50K;
                case BaudRate.BAUD_100kbit: return K.Canlib.canBITRATE_100K;
                case BaudRate.BAUD_125kbit: return K.Canlib.canBITRATE_125K;
                case BaudRate.BAUD_250kbit: return K.Canlib.canBITRATE_250K;
                case BaudRate.BAUD_500kbit: return K.Canlib.canBITRATE_500K;
                case BaudRate.BAUD_1Mbit: return K.Canlib.canBITRATE_1M;
            }

            // Reached only for a BaudRate value outside the seven cases above, for example an int
            // cast to the enum.
            throw new Exception($"Value {baudRate} is not valid.");
        }
    }
}
