using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Brarivik.Model.License
{
    /// <summary>
    /// Licence levels; as a mask, bit 1 offers Light and bit 2 offers Prof.
    /// </summary>
    public enum tLicTypes
    {
        Basic = 0,
        Light = 1,
        Prof = 2
    }

    /// <summary>
    /// Licence information of an application: the level in force, its expiry and serial number,
    /// and the licence file it comes from. The scheme that turns a licence code into a level is
    /// not part of this code base, so no code is accepted and the level stays Basic.
    /// </summary>
    public class CLicInfo
    {
        public delegate void OnFunctionChangedEventHandler();

        /// <summary>Raised whenever the licence level has been (re)established.</summary>
        public event OnFunctionChangedEventHandler OnFunctionChanged;

        private string _file = string.Empty;
        private string _applicationId = string.Empty;

        public tLicTypes licLevel { get; private set; } = tLicTypes.Basic;

        /// <summary>Levels the application offers (bit mask of tLicTypes).</summary>
        public tLicTypes licTypesMask { get; private set; } = tLicTypes.Basic;

        public DateTime expDate { get; private set; } = new DateTime(2100, 1, 1);

        public string SerialNB { get; private set; } = string.Empty;

        /// <summary>Sets up the licence of an application from its licence file (in the common application data folder).</summary>
        public void Init(string file, string applicationId, tLicTypes mask)
        {
            _file = file ?? string.Empty;
            _applicationId = applicationId ?? string.Empty;
            licTypesMask = mask;
            ReInit(string.Empty);
        }

        /// <summary>
        /// Reads the licence again. No stored code can be verified without the licence scheme,
        /// so the level is Basic.
        /// </summary>
        public void ReInit(string code)
        {
            licLevel = tLicTypes.Basic;
            SerialNB = string.Empty;
            expDate = new DateTime(2100, 1, 1);
            OnFunctionChanged?.Invoke();
        }

        /// <summary>
        /// Checks a licence code for this machine and application. The scheme is not available,
        /// so every code is refused.
        /// </summary>
        public bool CheckLicense(string code)
        {
            return false;
        }

        /// <summary>Volume serial number of drive C as 8 hex digits ("00000000" where there is no such drive).</summary>
        public string GetSerialDriveC()
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                    GetVolumeInformation(@"C:\", null, 0, out uint serial, out _, out _, null, 0))
                {
                    return serial.ToString("X8");
                }
            }
            catch (Exception)
            {
            }
            return "00000000";
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, int volumeNameSize,
            out uint volumeSerialNumber, out uint maximumComponentLength, out uint fileSystemFlags,
            StringBuilder fileSystemNameBuffer, int nFileSystemNameSize);
    }
}
