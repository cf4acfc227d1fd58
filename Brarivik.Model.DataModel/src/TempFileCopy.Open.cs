using System;
using System.IO;
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    internal static partial class TempFileCopy
    {
        /// <summary>
        /// Opens a database file. With bUseTempCopy the file is first copied to the temp folder
        /// (%TEMP%\SOLVITRA\TempFileCopy, or sTempFolder) and the copy is opened, renewed only when the
        /// source is newer. sConnect may carry ";PWD=password". Returns null when it cannot be opened.
        /// </summary>
        internal static Connection OpenDatabaseFile2(string sTempFolder, string sFilePath, string sIgnoreErr, bool bUseTempCopy, string sConnect)
        {
            string path = sFilePath;
            if (bUseTempCopy && File.Exists(sFilePath))
            {
                if (string.IsNullOrEmpty(gTempFolderPathCache))
                {
                    gTempFolderPathCache = string.IsNullOrEmpty(sTempFolder) ? Path.Combine(Path.GetTempPath(), CONST_COMPANY_FOLDER, CONST_APPLICATION_FOLDER) : sTempFolder;
                    Directory.CreateDirectory(gTempFolderPathCache);
                }
                path = Path.Combine(gTempFolderPathCache, crc16(Path.GetFullPath(sFilePath)).ToString("X4") + "_" + Path.GetFileName(sFilePath));
                if (!File.Exists(path) || File.GetLastWriteTimeUtc(path) < File.GetLastWriteTimeUtc(sFilePath))
                {
                    File.Copy(sFilePath, path, true);
                }
                if (!gTempFilePathCache.Contains(sFilePath)) gTempFilePathCache.Add(path, sFilePath);
            }

            string password = null;
            int pwd = (sConnect ?? "").IndexOf(";PWD=", StringComparison.OrdinalIgnoreCase);
            if (pwd >= 0) password = sConnect.Substring(pwd + 5).Split(';')[0];

            var connection = new Connection();
            if (!connection.Open(path, true, password))
            {
                if (!string.Equals(sIgnoreErr, "True", StringComparison.OrdinalIgnoreCase)) log.Error("Database '" + sFilePath + "' could not be opened!");
                return null;
            }
            return connection;
        }
    }

    /// <summary>The Windows registry API used by TempFileCopy.</summary>
    internal static class RegManagement
    {
        [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyExA")]
        internal static extern int RegOpenKeyEx(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSubKey, int ulOptions, int samDesired, ref int phkResult);

        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueExA")]
        internal static extern int RegQueryValueEx(int hKey, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpValueName, int lpReserved, int lpType, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpData, ref int lpcbData);

        [DllImport("advapi32.dll")]
        internal static extern int RegCloseKey(IntPtr hKey);
    }
}
