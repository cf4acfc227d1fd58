/*
 * Static helpers for loading text files, showing or editing XML through a late-bound COM object,
 * turning arrays into hex strings, counting substrings, removing an entry from a string array and
 * reading or replacing one attribute inside raw XML text. The XML display and edit calls are gated
 * by the shared Debugging flag unless the caller passes onlyWhenDebugging false. Several helpers
 * swallow exceptions and return a fixed fallback ("", false, 0 or "no array") instead of throwing,
 * so callers cannot tell a failure from an empty result.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brarivik.Model.DataModel
{
    [StandardModule()]
    sealed class debugHelper
    {
        private const string CONST_REG_PATH = @"SOFTWARE\MTX\Controls";

        public static bool bWriteLogFile, bEnableDebug;
        private readonly static log4net.ILog log = log4net.LogManager.GetLogger(typeof(debugHelper));
        private static bool gDebugInitialized = false;
        /// <summary>
        /// Debugging is the switch tested by MyXmlDisplay and MyXmlEdit; while it is false they do
        /// nothing unless called with onlyWhenDebugging false.
        /// </summary>
        public static bool Debugging, bOptionTypeAndAddressNotInTag;

        [DllImport("Kernel32", EntryPoint = "OutputDebugStringA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        private static extern void OutputDebugString([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOutputString);

        public static void SaveToFile(string file_name, string txt, bool append_to_file, bool create_file = true)
        {
        }

        /// <summary>
        /// Returns the whole file as one string, or "" when FileExists says no (unnamed, missing or
        /// zero-length file) or the read throws.
        /// </summary>
        public static string LoadStringFromFile(string file_name)
        {
            string LoadStringFromFileRet = default;

            LoadStringFromFileRet = "";

            try
            {
                if (FileExists(file_name))
                {
                    var str = new StreamReader(file_name);
                    string temp = str.ReadToEnd();
                    str.Close();
                    LoadStringFromFileRet = temp;
                }
            }
            catch (Exception ex)
            {
            }

            return LoadStringFromFileRet;
        }

        /// <summary>
        /// A file counts as existing only when the name is not "" and its length is above zero, so
        /// an empty file reports false; any exception from the length lookup, such as a missing
        /// file or bad path, also gives false.
        /// </summary>
        public static bool FileExists(string FileName)
        {
            bool FileExistsRet = default;

            try
            {
                if (Operators.CompareString(FileName, "", false) != 0 && Microsoft.VisualBasic.FileSystem.FileLen(FileName) > 0)
                {
                    FileExistsRet = true;
                }
                else
                {
                    FileExistsRet = false;
                }
            }
            catch (Exception ex)
            {
                FileExistsRet = false;
            }

            return FileExistsRet;
        }

        /// <summary>
        /// Inside the gate, creates the COM object from its ProgID and late-binds its display
        /// method, passing the title prefixed with "TE_Model::" and the content; the copyBack flags
        /// let the callee write the second argument back.
        /// </summary>
        public static void MyXmlDisplay(string title, string content, bool onlyWhenDebugging = true)
        {
            if (Debugging | !onlyWhenDebugging)
            {
                object obj = Interaction.CreateObject("my.xml", "");

                object[] args = new[] { RuntimeHelpers.GetObjectValue("TE_Model::" + title), content };
                bool[] copyBack = new bool[] { false, true };
                NewLateBinding.LateCall(RuntimeHelpers.GetObjectValue(obj), null, "display", args, null, null, copyBack, true);
                if (copyBack[1])
                {
                    content = (string)Conversions.ChangeType(args[1], typeof(string));
                }
            }
        }

        /// <summary>
        /// Same gating and arguments as MyXmlDisplay, but late-binds Edit and returns its result
        /// converted to a string; returns "" when the gate is closed.
        /// </summary>
        public static string MyXmlEdit(string title, string content, bool onlyWhenDebugging = true)
        {
            string MyXmlEditRet = default;

            MyXmlEditRet = "";
            if (Debugging | !onlyWhenDebugging)
            {
                object obj = Interaction.CreateObject("my.xml", "");

                object[] args = new[] { RuntimeHelpers.GetObjectValue("TE_Model::" + title), content };
                bool[] copyBack = new bool[] { false, true };
                object editResult = NewLateBinding.LateGet(RuntimeHelpers.GetObjectValue(obj), null, "Edit", args, null, null, copyBack);
                if (copyBack[1])
                {
                    content = (string)Conversions.ChangeType(args[1], typeof(string));
                }

                MyXmlEditRet = Conversions.ToString(editResult);
            }

            return MyXmlEditRet;
        }

        /// <summary>
        /// Collection.Contains checks the VB collection's keys, so this tests whether elem was used
        /// as a key, not whether it is stored as an item.
        /// </summary>
        public static bool IsInCollection(ref Microsoft.VisualBasic.Collection col, ref string elem)
        {
            bool IsInCollectionRet = default;

            bool contained = col.Contains(elem);
            IsInCollectionRet = contained;
            return IsInCollectionRet;
        }
        private static int MinL(int a, int b)
        {
            int MinLRet = default;

            int minimum = Conversions.ToInteger(Interaction.IIf(a > b, b, a));
            MinLRet = minimum;
            return MinLRet;
        }

        /// <summary>
        /// Emits two uppercase hex digits per byte from LBound+offset through the smaller of UBound
        /// and LBound+offset+length-1, so length caps the output and an offset past the end yields
        /// "". Example: {0x0A, 0xFF, 0x03} with offset 1 gives first 1, last min(2, 32767) = 2, and
        /// "FF03". A null array throws inside LBound and the result is "no array".
        /// </summary>
        public static string ByteArray2HexString(byte[] ar, int offset = 0, int length = 32767)
        {
            string ByteArray2HexStringRet = default;

            try
            {
                string result = "";
                int first = Information.LBound(ar, 1) + offset;
                int last = MinL(Information.UBound(ar, 1), Information.LBound(ar, 1) + offset + length - 1);
                int index = first;

                while (index <= last)
                {
                    string hex = Conversion.Hex(ar[index]);
                    if (Strings.Len(hex) == 1)
                    {
                        hex = "0" + hex;

                    }
                    else if (Strings.Len(hex) != 2)
                    {
                        hex = "00";
                    }

                    result = result + hex;
                    checked { index += 1; }
                }

                ByteArray2HexStringRet = result;

            }
            catch (Exception ex)
            {

                ByteArray2HexStringRet = "no array";

            }

            return ByteArray2HexStringRet;
        }

        /// <summary>
        /// Works like ByteArray2HexString, but each int is narrowed with a checked byte cast, so
        /// any element outside 0..255 throws OverflowException and the whole result becomes "no
        /// array"; {5, 300} gives "no array", not "05".
        /// </summary>
        public static string LongArray2HexString(int[] ar, int offset = 0, int length = 32767)
        {
            string LongArray2HexStringRet = default;

            try
            {
                string result = "";
                int first = Information.LBound(ar, 1) + offset;
                int last = Conversions.ToInteger(ModelHelper.Min(Information.UBound(ar, 1), Information.LBound(ar, 1) + offset + length - 1));
                int index = first;

                while (index <= last)
                {
                    string hex = Conversion.Hex(checked((byte)ar[index]));
                    if (Strings.Len(hex) == 1)
                    {
                        hex = "0" + hex;

                    }
                    else if (Strings.Len(hex) != 2)
                    {
                        hex = "00";
                    }

                    result = result + hex;
                    checked { index += 1; }
                }

                LongArray2HexStringRet = result;

            }
            catch (Exception ex)
            {

                LongArray2HexStringRet = "no array";

            }

            return LongArray2HexStringRet;
        }

        /// <summary>
        /// Counts elements of the first dimension as UBound - LBound + 1 for any array passed as
        /// object; a zero-length array gives -1 - 0 + 1 = 0, and a non-array, null or a failing
        /// bound lookup also gives 0.
        /// </summary>
        public static int ByteArrayLen(object ar)
        {
            int ByteArrayLenRet = default;

            try
            {
                if (!Information.IsArray(ar))
                {
                    ByteArrayLenRet = 0;
                }
                else
                {
                    checked
                    {
                        ByteArrayLenRet = 1 + Information.UBound((Array)ar, 1) - Information.LBound((Array)ar, 1);
                    }
                }

            }
            catch (Exception ex)
            {

                ByteArrayLenRet = 0;

            }

            return ByteArrayLenRet;
        }

        /// <summary>
        /// Counts occurrences of the substring chars in s with a case-sensitive InStr; each new
        /// search starts one character after the previous hit, so overlapping matches count: "aaaa"
        /// with "aa" gives 3.
        /// </summary>
        public static int CountChars(string s, string chars)
        {
            int CountCharsRet = default;

            int result = 0;
            int pos = Strings.InStr(s, chars);
            while (pos > 0)
            {
                checked { result += 1; }
                pos = Strings.InStr(pos + 1, s, chars);
            }

            CountCharsRet = result;
            return CountCharsRet;
        }

        /// <summary>
        /// Removes the first element equal to value (binary comparison) by shifting later ones down
        /// and shrinking the array by one, keeping order; with no match the array is left as it is.
        /// Example: {"a","b","c"} minus "b" shifts "c" to index 1, then CopyArray to length 2 gives
        /// {"a","c"}.
        /// </summary>
        public static void RemoveFromArrayStr(string value, ref string[] ar)
        {
            int lower = Information.LBound(ar, 1);
            bool found = default;
            int upper = Information.UBound(ar, 1);
            int i = lower;
            while (i <= upper)
            {
                if (Operators.CompareString(ar[i], value, false) == 0)
                {
                    found = true;
                    break;
                }

                checked { i += 1; }
            }

            if (found)
            {
                int lastIndex = Information.UBound(ar, 1) - 1;
                int j = i;
                while (j <= lastIndex)
                {
                    ar[j] = ar[j + 1];
                    checked { j += 1; }
                }

                // A one-element array is not shrunk to length zero; it is replaced by a new
                // one-element array holding null.
                if (Information.UBound(ar, 1) > 0)
                {
                    ar = (string[])Utils.CopyArray(ar, new string[Information.UBound(ar, 1) - 1 + 1]);
                }
                else
                {
                    ar = new string[1];
                }
            }
        }

        /// <summary>
        /// Finds the first occurrence of name=" with a case-insensitive search anywhere in the
        /// text, even as the tail of a longer name, and returns the characters up to the next
        /// quote; "" when the attribute is absent or its value is empty. Example: &lt;a
        /// id="42"/&gt; with "id" finds 4, moves start to 8, finds the quote at 10 and returns
        /// Mid(xml, 8, 2) = "42".
        /// </summary>
        public static string GetXmlAttributeValue(string xml, string attributeName)
        {
            string GetXmlAttributeValueRet = default;

            string result = "";
            string search = attributeName + "=\"";
            int start = Strings.InStr(1, xml, search, CompareMethod.Text);
            if (start > 0)
            {
                checked { start += Strings.Len(search); }
                int stop = Strings.InStr(start, xml, "\"", CompareMethod.Binary);
                if (stop > start)
                {
                    checked
                    {
                        result = Strings.Mid(xml, start, stop - start);
                    }
                }
            }

            GetXmlAttributeValueRet = result;
            return GetXmlAttributeValueRet;
        }

        /// <summary>
        /// Locates the value exactly as GetXmlAttributeValue does and rebuilds the text as
        /// everything before the value, the new value, then everything from the closing quote on;
        /// &lt;a id="42"/&gt; with "7" becomes &lt;a id="7"/&gt;. Returns "", not the input, when
        /// the attribute is missing or its value is empty.
        /// </summary>
        public static string SetXmlAttributeValue(string xml, string attributeName, string value)
        {
            string SetXmlAttributeValueRet = default;

            string result = "";
            string search = attributeName + "=\"";
            int start = Strings.InStr(1, xml, search, CompareMethod.Text);
            if (start > 0)
            {
                checked { start += Strings.Len(search); }
                int stop = Strings.InStr(start, xml, "\"", CompareMethod.Binary);
                if (stop > start)
                {
                    checked
                    {
                        result = Strings.Left(xml, start - 1) + value + Strings.Mid(xml, stop);
                    }
                }
            }

            SetXmlAttributeValueRet = result;
            return SetXmlAttributeValueRet;
        }
    }
}
