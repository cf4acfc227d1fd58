/*
 * Static helpers for the data model: splitting semicolon-separated text into ref outputs, mapping
 * eParameterKind to and from a stored number, replacing null-like values, a shared counter, debug
 * logging, and conversions between integers, hex text and strings of binary digits. The string
 * helpers use the VB runtime's Mid, Left and Right, so positions inside them count from 1.
 * GlobalCount keeps state between calls in the static globalCounter, while the conversions work
 * only on their arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel.DaoWrapper;
using static Microsoft.VisualBasic.Conversion;
using static Microsoft.VisualBasic.Strings;

namespace Brarivik.Model.DataModel
{
    internal static partial class ModelHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ModelHelper));
        private static IndexedDictionary<object> mRecordsetCache;
        private static IndexedDictionary<object> mDatabaseCache;
        public static int gDebugCountEval = 0;
        
        /// <summary>
        /// The same single control character is the default argument of
        /// IBase_GuiParameter.consistent.
        /// </summary>
        public const string CONST_FUZZ_STRING = "\u001B";
        public const string IBASE_IGNORE_CONSISTENCY = "\u0001";
        public const string CONST_ENUM_RESERVED_VAL = "%1";
        /// <summary>
        /// This is the length of each reserved marker below: the two-character
        /// CONST_ENUM_RESERVED_VAL plus a three-letter suffix, as in "%1dec", gives 5.
        /// </summary>
        public const int CONST_ENUM_RESERVED_VAL_LEN = 5;
        public const string CONST_ENUM_RESERVED_VAL_DEC = CONST_ENUM_RESERVED_VAL + "dec";
        public const string CONST_ENUM_RESERVED_VAL_HEX = CONST_ENUM_RESERVED_VAL + "hex";
        public const string CONST_ENUM_RESERVED_VAL_NONE = CONST_ENUM_RESERVED_VAL + "non";
        public const string CONST_ENUM_RESERVED_VAL_STR = CONST_ENUM_RESERVED_VAL + "str";
        public const string CONST_ENUM_RESERVED_CONSISTENT = "%consistent";
        public const string DB_TRYTO_CRYPTPW = "4tile";

        public const string CONST_PREFIX_STATICSCRIPT = "#:";
        public const string CONST_PREFIX_DYNAMICSCRIPT = "!:";

        public static CLocalization Localization = new CLocalization();

        private const string WORKSPACE_NAME = "TE_Model";

        public static int Csv_Split1(ref string src, ref string s1)
        {
            int count;
            var parts = Split(src, ";", 1);
            count = parts.Length;
            if (count > 0) s1 = parts[0];
            return count;
        }

        /// <summary>
        /// Split with a limit caps the number of parts and leaves any remaining separators in the
        /// last one, so "a;b;c" gives s1 = "a" and s2 = "b;c" and returns 2. Outputs past the part
        /// count keep the caller's values, so "a" sets only s1 and returns 1. The other Csv_Split
        /// variants follow the same rule.
        /// </summary>
        public static int Csv_Split2(ref string src, ref string s1, ref string s2)
        {
            int count;
            var parts = Split(src, ";", 2);
            count = parts.Length;
            if (count > 0) s1 = parts[0];
            if (count > 1) s2 = parts[1];
            return count;
        }

        public static int Csv_Split3(ref string src, ref string s1, ref string s2, ref string s3)
        {
            int count;
            var parts = Split(src, ";", 3);
            count = parts.Length;
            if (count > 0) s1 = parts[0];
            if (count > 1) s2 = parts[1];
            if (count > 2) s3 = parts[2];
            return count;
        }

        public static int Csv_Split4(ref string src, ref string s1, ref string s2, ref string s3, ref string s4)
        {
            int count;
            var parts = Split(src, ";", 4);
            count = parts.Length;
            if (count > 0) s1 = parts[0];
            if (count > 1) s2 = parts[1];
            if (count > 2) s3 = parts[2];
            if (count > 3) s4 = parts[3];
            return count;
        }

        /// <summary>
        /// null, DBNull.Value and any object whose ToString() is empty all map to replaceValue,
        /// which defaults to an empty string; for example, TolerateNull(DBNull.Value, 0) returns 0.
        /// </summary>
        public static object TolerateNull(object obj, [Optional, DefaultParameterValue("")] object replaceValue)
        {
            if (obj == null || obj == DBNull.Value)
            {
                return replaceValue;
            }
            else
            {
                if (obj.ToString() == "")
                {
                    return replaceValue;
                }
                else return obj;
            }
        }

        /// <summary>
        /// Increments before returning, so the first call returns 1; every caller shares the one
        /// static counter.
        /// </summary>
        public static int GlobalCount()
        {
            globalCounter += 1;
            return globalCounter;
        }

        public static void Coll_Clear(IndexedDictionary<object> col)
        {
            col.Clear();
        }

        /// <summary>
        /// Stored numbers 1 to 11 map, in order, to DtmParam, DeviceParam, Calibration,
        /// ProcessData, Diagnosis, Specific1 to Specific4, Internal and DeviceIdent, and any other
        /// number yields the enum value 0. ParamKind_enum2db is the exact inverse for these eleven
        /// kinds.
        /// </summary>
        public static eParameterKind ParamKind_db2enum(int index)
        {
            eParameterKind result;
            switch (index)
            {
                case 1:
                    result = eParameterKind.eParamKindDtmParam;
                    break;
                case 2:
                    result = eParameterKind.eParamKindDeviceParam;
                    break;
                case 3:
                    result = eParameterKind.eParamKindCalibration;
                    break;
                case 4:
                    result = eParameterKind.eParamKindProcessData;
                    break;
                case 5:
                    result = eParameterKind.eParamKindDiagnosis;
                    break;
                case 6:
                    result = eParameterKind.eParamKindSpecific1;
                    break;
                case 7:
                    result = eParameterKind.eParamKindSpecific2;
                    break;
                case 8:
                    result = eParameterKind.eParamKindSpecific3;
                    break;
                case 9:
                    result = eParameterKind.eParamKindSpecific4;
                    break;
                case 10:
                    result = eParameterKind.eParamKindInternal;
                    break;
                case 11:
                    result = eParameterKind.eParamKindDeviceIdent;
                    break;
                default:
                    result = 0;
                    break;
            }

            return result;
        }

        /// <summary>
        /// eParamKindSpecific3 gives 8, and any value that matches none of the eleven cases gives
        /// 0.
        /// </summary>
        public static int ParamKind_enum2db(eParameterKind eValue)
        {
            int result;
            switch (eValue)
            {
                case eParameterKind.eParamKindDtmParam:
                    result = 1;
                    break;
                case eParameterKind.eParamKindDeviceParam:
                    result = 2;
                    break;
                case eParameterKind.eParamKindCalibration:
                    result = 3;
                    break;
                case eParameterKind.eParamKindProcessData:
                    result = 4;
                    break;
                case eParameterKind.eParamKindDiagnosis:
                    result = 5;
                    break;
                case eParameterKind.eParamKindSpecific1:
                    result = 6;
                    break;
                case eParameterKind.eParamKindSpecific2:
                    result = 7;
                    break;
                case eParameterKind.eParamKindSpecific3:
                    result = 8;
                    break;
                case eParameterKind.eParamKindSpecific4:
                    result = 9;
                    break;
                case eParameterKind.eParamKindInternal:
                    result = 10;
                    break;
                case eParameterKind.eParamKindDeviceIdent:
                    result = 11;
                    break;
                default:
                    result = 0;
                    break;
            }

            return result;
        }

        internal static void WriteLogEntry(string sLocation, string sText)
        {
            log.Debug(sLocation + ": " + sText);
        }

        private static int globalCounter;

        /// <summary>
        /// Reverses the order of two-character pairs in place by swapping pairs from both ends at
        /// 1-based Mid positions, so "11223344" becomes "44332211". i starts at the first pair and
        /// j at the last, and the loop stops once they meet or cross.
        /// </summary>
        public static void SwapBytesInHexString(ref string hexstr)
        {
            var i = 1;
            var j = Len(hexstr) - 1;
            while (i < j)
            {
                var temp = Mid(hexstr, i, 2);
                StringType.MidStmtStr(ref hexstr, i, 2, Mid(hexstr, j, 2));
                StringType.MidStmtStr(ref hexstr, j, 2, temp);
                i += 2;
                j -= 2;
            }
        }

        /// <summary>
        /// Left-pads Hex(d) with zeros to four digits, then returns it unchanged for big-endian, or
        /// as its last two digits followed by its first two for little-endian. For example, 10
        /// gives "000A", or "0A00" little-endian. Any other byte order returns an empty string.
        /// </summary>
        public static string Word2HexString(int d, eByteOrder byteOrder)
        {
            var s = "";
            var hex = Hex(d);
            if (hex.Length < 2) hex = "000" + hex;
            if (hex.Length < 3) hex = "00" + hex;
            if (hex.Length < 4) hex = "0" + hex;
            if (byteOrder == eByteOrder.eBigEndian)
                s += hex;
            else if (byteOrder == eByteOrder.eLittleEndian)
                s = Right(hex, 2) + Left(hex, 2);

            return s;
        }

        /// <summary>
        /// Prepends seven zeros when the hex text is shorter than digits, then keeps the rightmost
        /// digits characters; digits = -1 skips both steps. For example, 255 with digits 4 gives
        /// "0000000FF", then "00FF", and little-endian swaps the pairs to "FF00". Any other byte
        /// order raises a VB runtime error through Err().Raise.
        /// </summary>
        public static string Long2HexString(int d, eByteOrder byteOrder, int digits = -1)
        {
            var s = "";
            var hex = Hex(d);
            if (Len(hex) < digits) hex = "0000000" + hex;
            if (digits != -1) hex = Right(hex, digits);
            if (byteOrder == eByteOrder.eBigEndian)
                s += hex;
            else if (byteOrder == eByteOrder.eLittleEndian)
            {
                SwapBytesInHexString(ref hex);
                s += hex;
            }
            else
            {
                Information.Err().Raise(0, "Conversion",
                    "no byteorder other than little-endian or big-endian allowed", null, null);
            }

            return s;
        }

        public static string Byte2HexString(byte b)
        {
            var s = Hex(b);
            if (Len(s) == 1) s = "0" + s;
            return s;
        }

        /// <summary>
        /// Reads a field of bitlength characters from a string of '0' and '1' digits as an unsigned
        /// number, counting bit positions from the right end. For example, "10110100" with
        /// StartByte 0, StartBit 2 and bitlength 3 starts at position 8 - 0 - 2 - 3 + 1 = 4, takes
        /// "101" and returns 5.
        /// </summary>
        public static decimal valFromDual(string sDual, int StartByte, int StartBit, int bitlength)
        {
            decimal result;
            {
                int d;
                var len = Len(sDual);
                var i = len % 8;
                var loopTo = i;
                for (d = 1; d <= loopTo; d++)
                    sDual = "0" + sDual;
                len = Len(sDual);
                var s = Mid(sDual, len - StartByte * 8 - StartBit - bitlength + 1, bitlength);
                len = Len(s);
                var nRet = 0m;
                var loopTo1 = 1;
                // Walks s from its last character to its first and weights each digit by 2 to the
                // power of its distance from the end, so the rightmost character is the least
                // significant bit.
                for (d = len; d >= loopTo1; d += -1)
                    nRet = nRet + (decimal)(Val(Mid(s, d, 1)) * Math.Pow(2d, len - d));
                result = nRet;
            }
            return result;
        }

        public static string hexstr2dual(string sHex)
        {
            var dualstring = "";
            int hexdigit;
            var loopTo = Len(sHex);
            for (hexdigit = 1; hexdigit <= loopTo; hexdigit++)
                dualstring = dualstring + Interaction.Choose(Val("&H" + Mid(sHex, hexdigit, 1)) + 1d, "0000", "0001", "0010", "0011", "0100", "0101", "0110", "0111", "1000", "1001", "1010", "1011", "1100", "1101", "1110", "1111");
            return dualstring;
        }

        /// <summary>
        /// Compares with late-bound VB operator semantics and returns val2 only when val1 is
        /// greater, so on a tie val1 comes back. Max below mirrors this with a less-than test.
        /// </summary>
        public static object Min(object val1, object val2)
        {
            return RuntimeHelpers.GetObjectValue(Interaction.IIf(Operators.ConditionalCompareObjectGreater(val1, val2, false), RuntimeHelpers.GetObjectValue(val2), RuntimeHelpers.GetObjectValue(val1)));
        }

        public static object Max(object val1, object val2)
        {
            return RuntimeHelpers.GetObjectValue(Interaction.IIf(Operators.ConditionalCompareObjectLess(val1, val2, false), RuntimeHelpers.GetObjectValue(val2), RuntimeHelpers.GetObjectValue(val1)));
        }

        /// <summary>
        /// pos is a 1-based character position, and the two characters starting there are parsed as
        /// hex, so "1A2B" at pos 3 gives 0x2B = 43. A pos past the string's length returns 0.
        /// </summary>
        public static byte HexString2Byte(string s, int pos)
        {
            if (Len(s) < pos)
            {
                return 0;
            }
            else return (byte)System.Math.Round(Val("&H" + Mid(s, pos, 2)));
        }

        /// <summary>
        /// Reads each item's name property through late binding and returns true at the first one
        /// equal to key under binary, case-sensitive comparison; an empty collection gives false.
        /// </summary>
        public static bool ObjContains(object objCol, string key)
        {
            foreach (object o in (IEnumerable)objCol)
            {
                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(RuntimeHelpers.GetObjectValue(o), null, "name", new object[0], null, null, null), key, false))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Returns a fixed German text for error numbers 6, 42, 51 and 380, with 42 and 51 sharing
        /// one text, and an empty string for any other number. i is fixed at 1, so Choose always
        /// picks the first of its two options.
        /// </summary>
        public static string ErrText(int e, string errTxt = "")
        {
            int i = 1;
            string etxt;
            switch (e)
            {
                case 6:
                    etxt = Conversions.ToString(Interaction.Choose(i, "Überlauf", ""));
                    break;

                case 42:
                    etxt = Conversions.ToString(Interaction.Choose(i, "interner Fehler", ""));
                    break;

                case 51:
                    etxt = Conversions.ToString(Interaction.Choose(i, "interner Fehler", ""));
                    break;

                case 380:
                    etxt = Conversions.ToString(Interaction.Choose(i, "Ungültiger Eigenschaftswert", ""));
                    break;

                default:
                    etxt = "";
                    break;
            }

            return etxt;
        }
    }
}
