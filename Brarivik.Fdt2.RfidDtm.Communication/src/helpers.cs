/*
 * Static helpers for a device communication layer that convert hex strings and nibbles, replace
 * database nulls, build parameter keys and split delimited strings. Each method is independent and
 * keeps no state.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace Brarivik.Fdt2.RfidDtm.Communication
{
    internal static class helpers
    {
        /// <summary>
        /// The bytes of a hex string ("0A1B" gives 0x0A, 0x1B); an empty string gives no bytes.
        /// </summary>
        public static byte[] Str2Array(string hex)
        {
            hex = hex ?? "";
            // A null input counts as empty, and odd lengths drop the trailing character because
            // Length / 2 truncates.
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }

            return bytes;
        }

        public static byte HigherNibble(int b)
        {
            // For 0xAB (171) this gives 10; OverflowException is raised when the quotient falls
            // outside 0 to 255.
            return Convert.ToByte(b / 16);
        }

        public static byte LowerNibble(int b)
        {
            // This is the remainder mod 16, so 171 gives 171 - 160 = 11.
            return Convert.ToByte(b - b / 16 * 16);
        }

        public static string Hex2(int i)
        {
            string b;
            // Only values from 0 to 15 are padded to two digits, so 10 gives "0A".
            if (i > 15 | i < 0)
            {
                b = Conversion.Hex(i);
            }
            else
            {
                b = "0" + Conversion.Hex(i);
            }

            return b;
        }

        public static object TolerateNull(object v, [Optional, DefaultParameterValue("")] object replaceValue)
        {
            object b;
            // Only DBNull takes the replacement; any other value comes back as its string form.
            if (Information.IsDBNull(RuntimeHelpers.GetObjectValue(v)))
            {
                b = RuntimeHelpers.GetObjectValue(replaceValue);
            }
            else
            {
                b = v.ToString();
            }

            return b;
        }

        public static bool IsNull(object v)
        {
            return v == null;
        }

        public static string ObjPtr(Brarivik.Model.DataModel.IBase_SpecParameter p)
        {
            // The key has the form "channelId|groupId|parameterId".
            return p.group.channel.id + "|" + p.group.id + "|" + p.id;
        }

        public static string GT(string ResText)
        {
            return ResText;
        }

        public static string firstitem(ref string s, string sep)
        {
            string b;
            var sepLen = Strings.Len(sep);
            // InStr is 1-based. For s = "a,b" and sep = ",", position is 2, so "a" is returned and
            // s becomes "b".
            var position = Strings.InStr(s, sep, CompareMethod.Binary);
            if (position <= 0)
            {
                b = s;
                // s is passed by reference, so the caller's string keeps what follows the item:
                // nothing after the last one.
                s = "";
            }
            else
            {
                b = Strings.Left(s, position - 1);
                s = Strings.Mid(s, position + sepLen);
            }

            return b;
        }
    }
}
