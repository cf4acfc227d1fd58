/*
 * Reads string values from the registry under HKEY_LOCAL_MACHINE and computes a 16-bit checksum
 * over text, next to static caches for temporary file and folder paths. PrivateGetRegValue opens a
 * key, queries one value into a fixed buffer and closes the key, turning any failure into null.
 * crc16 turns each character into a byte and folds it bit by bit into a running value.
 */
using System;
using Microsoft.VisualBasic;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel.DaoWrapper;
using static Microsoft.VisualBasic.Conversion;
using static Microsoft.VisualBasic.Information;
using static Microsoft.VisualBasic.Strings;

namespace Brarivik.Model.DataModel
{
    internal static partial class TempFileCopy
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TempFileCopy));


        // used for database read-only access (when improving performance)
        private static IndexedDictionary<object> gTempFilePathCache = new IndexedDictionary<object>();
        private static string gTempFolderPathCache;

        private const string CONST_COMPANY_FOLDER     = "SOLVITRA";
        private const string CONST_APPLICATION_FOLDER = "TempFileCopy";

        /// <summary>
        /// These are Win32 registry constants; PrivateGetRegValue relies on HKEY_LOCAL_MACHINE,
        /// KEY_READ and ERROR_SUCCESS.
        /// </summary>
        private const int HKEY_CLASSES_ROOT = -2147483648;
        private const int HKEY_LOCAL_MACHINE = -2147483646;

        private const long ERROR_SUCCESS = 0L;

        private const int STANDARD_RIGHTS_ALL = 2031616;
        private const int KEY_QUERY_VALUE = 1;
        private const int KEY_SET_VALUE = 2;
        private const int KEY_CREATE_SUB_KEY = 4;
        private const int KEY_ENUMERATE_SUB_KEYS = 8;
        private const int KEY_NOTIFY = 16;
        private const int KEY_CREATE_LINK = 32;
        private const int SYNCHRONIZE = 1048576;
        /// <summary>
        /// Equals KEY_QUERY_VALUE + KEY_ENUMERATE_SUB_KEYS + KEY_NOTIFY, that is 1 + 8 + 16 = 25.
        /// </summary>
        private const int KEY_READ = 25;
        private const int KEY_ALL_ACCESS = 983103;

        private const int REG_NONE = 0;
        private const int REG_SZ = 1;
        private const int REG_EXPAND_SZ = 2;
        private const int REG_BINARY = 3;
        private const int REG_DWORD = 4;
        private const int REG_DWORD_LITTLE_ENDIAN = 4;
        private const int REG_DWORD_BIG_ENDIAN = 5;
        private const int REG_LINK = 6;
        private const int REG_MULTI_SZ = 7;
        private const int REG_RESOURCE_LIST = 8;
        private const int REG_FULL_RESOURCE_DESCRIPTOR = 9;

        /// <summary>
        ///  Returns the value of a registry entry.
        /// </summary>
        /// <param name="sKeyPath">the path to the key where the value is stored in</param>
        /// <param name="sKey">the key (name field of the registry entry)</param>
        /// <param name="sVersion">if a version number is specified here, it will be appended to the sKeyPath</param>
        /// <returns>string containing the value or null if no value could be read
        /// (either because there was an error or key/path do not exist)</returns>
        private static string PrivateGetRegValue(string sKeyPath, string sKey, string sVersion)
        {
            int hKey = 0, valueType = 0;
            try
            {
                string keyPath;
                // Len treats a null string as length 0, so a null or empty sVersion leaves
                // sKeyPath unchanged. A path "A\B" with version "3" becomes "A\B\3".
                if (Len(sVersion) > 0)
                    keyPath = sKeyPath + "\\" + sVersion;
                else
                    keyPath = sKeyPath;
                // A failed open returns null before any handle exists, so there is nothing to
                // close.
                if (RegManagement.RegOpenKeyEx(HKEY_LOCAL_MACHINE, ref keyPath, 0, KEY_READ, ref hKey) != ERROR_SUCCESS)
                    return null;
                // The value is read into 256 spaces. bufferLength is passed by ref, and its value
                // after the call decides how much of the buffer is kept.
                var bufferLength = 256;
                var buffer = Space(bufferLength);
                // On success, the first bufferLength - 1 characters are kept, one fewer than the
                // reported length; on failure the result is null. A reported length of 0 makes
                // Left throw, and the catch turns that into null as well.
                if (RegManagement.RegQueryValueEx(hKey, ref sKey, 0, valueType, ref buffer, ref bufferLength) == ERROR_SUCCESS)
                    buffer = Left(buffer, bufferLength - 1);
                else
                    buffer = null;
                RegManagement.RegCloseKey((IntPtr)hKey);
                return buffer;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns 0 for an empty string. Otherwise each character becomes a byte through Asc and
        /// crc starts at 65535. Each byte then runs eight rounds: test the lowest bit of byte XOR
        /// crc, halve crc and XOR it with 33800 when that bit was 1, then halve the byte so the
        /// next round sees its next bit.
        /// </summary>
        private static int crc16(string text)
        {
            int result;
            {
                var length = Len(text) - 1;
                if (length < 0)
                    result = 0;
                else
                {
                    var bytes = new byte[length + 1];

                    int i;
                    var loopTo = length;
                    for (i = 0; i <= loopTo; i++)
                        bytes[i] = (byte)Asc(Mid(text, i + 1, 1));
                    var crc = 65535;
                    var loopTo1 = length;
                    for (i = 0; i <= loopTo1; i++)
                    {
                        var j = 1;
                        do
                        {
                            if (((bytes[i] ^ crc) & 1) == 1)
                            {
                                // Math.Round on crc / 2 rounds a .5 result to the nearest even
                                // integer, so 65535 becomes 32768 and 5 becomes 2; the byte is
                                // halved with the same rounding.
                                crc = (int)Math.Round(crc / 2d);
                                crc ^= 33800;
                            }
                            else
                            {
                                crc = (int)Math.Round(crc / 2d);
                            }

                            bytes[i] = (byte)Math.Round(bytes[i] / 2d);
                            j += 1;
                        }
                        while (j <= 8);
                    }

                    result = crc;
                }

            }

            return result;
        }
    }
}
