/*
 * Static debug and string helpers for the data model. They read a whole text file and test whether
 * a file exists by asking for its length. They show or edit XML through a late-bound COM object,
 * but only when debugging is on. They also format byte and int arrays as hex, count substring
 * matches, remove an array entry, and read or replace a quoted XML attribute value by plain text
 * search. Most helpers use VB runtime functions, so string positions start at 1 and array bounds
 * come from LBound and UBound. Several catch every exception and return a fallback such as "",
 * false, 0 or "no array".
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel
{
    internal static class debugHelper
    {
        private const string CONST_REG_PATH = "SOFTWARE\\MTX\\Controls";

        [DllImport("Kernel32", EntryPoint = "OutputDebugStringA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern void OutputDebugString([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOutputString);

        private static readonly ILog log = LogManager.GetLogger(typeof(debugHelper));

        private static bool gDebugInitialized;

        public static bool bWriteLogFile;

        public static bool bEnableDebug;

        /// <summary>
        /// When this is true, MyXmlDisplay and MyXmlEdit run even when their callers leave
        /// onlyWhenDebugging at its default.
        /// </summary>
        public static bool Debugging;
        public static bool bOptionTypeAndAddressNotInTag;

        public static void SaveToFile(string file_name, string txt, bool append_to_file, bool create_file = true)
        {
        }

        public static string LoadStringFromFile(string file_name)
        {
            // The result stays "" when the file is missing or reading it throws.
            string result = "";
            try
            {
                string ret;
                if (FileExists(file_name))
                {
                    StreamReader sr = new StreamReader(file_name);
                    ret = sr.ReadToEnd();
                    sr.Close();
                    result = ret;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static bool FileExists(string FileName)
        {
            bool exists;
            try
            {
                // FileLen throws for a missing path, so existence is inferred from the call
                // succeeding, and any exception gives false.
                long F = FileSystem.FileLen(FileName);
                exists = true;
            }
            catch (Exception)
            {
                exists = false;
            }

            return exists;
        }

        public static void MyXmlDisplay(string title, string content, bool onlyWhenDebugging = true)
        {
            // The non-short-circuit Or shows the window when Debugging is on or when the caller
            // passes onlyWhenDebugging false.
            if (Debugging | !onlyWhenDebugging)
            {
                // A new COM object is created from its ProgID on every call, and the title is
                // prefixed with "TE_Model::".
                object obj = Interaction.CreateObject("my.xml", "");
                object[] Parameters = new object[] { "TE_Model::" + title, content };
                // The second argument is passed by reference. After the call, IsByRef[1] tells
                // whether the late binder copied a value back into Parameters[1].
                bool[] IsByRef = new bool[] { false, true };

                NewLateBinding.LateCall(obj, null, "display", Parameters, null, null, IsByRef, true);

                if (IsByRef[1])
                {
                    content = (string)Conversions.ChangeType(Parameters[1], typeof(string));
                }
            }
        }

        public static string MyXmlEdit(string title, string content, bool onlyWhenDebugging = true)
        {
            string ret = "";

            if (Debugging | !onlyWhenDebugging)
            {
                object obj = Interaction.CreateObject("my.xml", "");
                object[] Parameters = new object[] { "TE_Model::" + title, content };
                bool[] IsByRef = new bool[] { false, true };

                // Edit is invoked as a late-bound get, and its return value becomes the result.
                // When the window is skipped, the method returns "".
                object value = NewLateBinding.LateGet(obj, null, "Edit", Parameters, null, null, IsByRef);

                if (IsByRef[1]) content = (string)Conversions.ChangeType(Parameters[1], typeof(string));

                ret = Conversions.ToString(value);
            }

            return ret;
        }

        public static bool IsInCollection(ref Collection col, ref string elem)
        {
            return col.Contains(elem);
        }

        private static int MinL(int a, int b)
        {
            return a > b ? b : a;
        }

        /// <summary>
        /// Writes two uppercase hex digits per byte, starting at offset, for at most length bytes,
        /// and stops at the array end. For {0x0A, 0xFF, 0x03} with offset 1 and length 5, first
        /// index = 1 and last index = min(2, 5) = 2, giving "FF03". A null array throws inside the
        /// try, so the result is "no array".
        /// </summary>
        public static string ByteArray2HexString(byte[] ar, int offset = 0, int length = 32767)
        {
            string result;
            try
            {
                string hex, ret = "";
                int i;
                int first_index = checked(Information.LBound(ar) + offset);
                int last_index = MinL(Information.UBound(ar), checked(Information.LBound(ar) + offset + length - 1));
                for (i = first_index; i <= last_index; i++)
                {
                    hex = Conversion.Hex(ar[i]);
                    // A one-digit hex value gets a leading zero, so 0x3 becomes "03" and every
                    // byte takes two characters.
                    if (Strings.Len(hex) == 1) hex = "0" + hex; else if (Strings.Len(hex) != 2) hex = "00";
                    ret += hex;
                }
                result = ret;
            }
            catch (Exception)
            {
                result = "no array";
            }

            return result;
        }

        public static string LongArray2HexString(int[] ar, int offset = 0, int length = 32767)
        {
            string result;
            try
            {
                string hex, ret = "";
                int i;
                int first_index = checked(Information.LBound(ar) + offset);
                int last_index = Conversions.ToInteger(ModelHelper.Min(Information.UBound(ar), checked(Information.LBound(ar) + offset + length - 1)));
                for (i = first_index; i <= last_index; i++)
                {
                    // The checked cast to byte throws for any value outside 0..255. The whole
                    // result then becomes "no array", so [1, 300] yields "no array", not a partial
                    // string.
                    hex = Conversion.Hex(checked((byte)ar[i]));
                    if (Strings.Len(hex) == 1) hex = "0" + hex; else if (Strings.Len(hex) != 2) hex = "00";
                    ret += hex;
                }
                result = ret;
            }
            catch (Exception)
            {
                result = "no array";
            }

            return result;
        }

        public static int ByteArrayLen(object ar)
        {
            int result;
            try
            {
                if (!Information.IsArray(ar))
                {
                    result = 0;
                }
                else
                {
                    // Count is UBound - LBound + 1, so an empty zero-based array gives -1 - 0 + 1
                    // = 0. Non-arrays and failures also give 0.
                    result = checked(1 + Information.UBound((Array)ar) - Information.LBound((Array)ar));
                }
            }
            catch (Exception)
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Counts overlapping matches, because each new search starts one character after the
        /// previous match. For CountChars("aaa", "aa"), matches are found at positions 1 and 2,
        /// then none at 3, so the result is 2.
        /// </summary>
        public static int CountChars(string s, string chars)
        {
            int cnt, pos;
            cnt = 0;
            pos = Strings.InStr(s, chars, CompareMethod.Binary);
            while (pos > 0)
            {
                cnt = checked(cnt + 1);
                pos = Strings.InStr(checked(pos + 1), s, chars, CompareMethod.Binary);
            }
            return cnt;
        }

        /// <summary>
        /// Removes only the first entry equal to value, using case-sensitive comparison. Later
        /// entries shift down one place and the array shrinks by one. For ["a", "b", "c"] with "b",
        /// the loop stops at i = 1, "c" moves to slot 1, and Resize to UBound 2 gives ["a", "c"].
        /// If no entry matches, the array is left unchanged.
        /// </summary>
        public static void RemoveFromArrayStr(string value, ref string[] ar)
        {
            int i;
            bool find = false;
            for (i = Information.LBound(ar); i <= Information.UBound(ar); i++)
            {
                if (Operators.CompareString(ar[i], value, false) == 0)
                {
                    find = true;
                    break;
                }
            }
            if (find)
            {
                for (; i <= Information.UBound(ar) - 1; i++)
                {
                    ar[i] = ar[i + 1];
                }
                if (Information.UBound(ar) > 0)
                {
                    Array.Resize(ref ar, Information.UBound(ar));
                }
                else
                {
                    // When the only entry was removed, a new one-slot array holding null replaces
                    // it instead of an empty array.
                    ar = new string[1];
                }
            }
        }

        /// <summary>
        /// Finds the first name=" text, ignoring case, and returns everything up to the next quote.
        /// For &lt;a id="42"/&gt;, the match is at position 4, idx = 4 + 4 = 8 and the closing
        /// quote is at 10, so Mid returns "42". A missing attribute or an empty value gives "".
        /// </summary>
        public static string GetXmlAttributeValue(string xml, string attributeName)
        {
            int idx;
            int idx2;
            string search = attributeName + "=" + "\"";
            string ret = "";
            idx = Strings.InStr(1, xml, search, CompareMethod.Text);
            if (idx > 0)
            {
                idx = checked(idx + Strings.Len(search));
                idx2 = Strings.InStr(idx, xml, "\"", CompareMethod.Binary);
                if (idx2 > idx) ret = Strings.Mid(xml, idx, idx2 - idx);
            }
            return ret;
        }

        /// <summary>
        /// Uses the same search as GetXmlAttributeValue, then splices value between the quotes. For
        /// &lt;a id="42"/&gt; with "7", Left(xml, 7) + "7" + Mid(xml, 10) gives &lt;a id="7"/&gt;.
        /// If the attribute is missing or its current value is empty, the method returns "" rather
        /// than the input xml.
        /// </summary>
        public static string SetXmlAttributeValue(string xml, string attributeName, string value)
        {
            int idx;
            int idx2;
            string search = attributeName + "=" + "\"";
            string ret = "";
            idx = Strings.InStr(1, xml, search, CompareMethod.Text);
            if (idx > 0)
            {
                idx = checked(idx + Strings.Len(search));
                idx2 = Strings.InStr(idx, xml, "\"", CompareMethod.Binary);
                if (idx2 > idx) ret = Strings.Left(xml, idx - 1) + value + Strings.Mid(xml, idx2);
            }
            return ret;
        }
    }
}
