using System.IO;
using Brarivik.Model.Common.ExtensionLib;
using Brarivik.Model.License;
using Xunit;

namespace DtmUi.Tests
{
    public class LicenseTests
    {
        /// <summary>
        /// The licence page (WPF, not run here) is set up from the device DTM's dataset (TRFIDDevice.db names
        /// TRFIDDevice.lic, module TRFIDREADER); on OK it checks the code with this licence and shows "Wrong license code!".
        /// </summary>
        [Fact]
        public void CheckLicense_OfTheDtmsLicenceRefusesACodeAndTheLevelStaysBasic()
        {
            var lic = new CLicInfo();
            int changed = 0;
            lic.OnFunctionChanged += () => changed++;
            lic.Init("TRFIDDevice.lic", "TRFIDREADER", tLicTypes.Light | tLicTypes.Prof);
            Assert.False(lic.CheckLicense("ABCD-EFGH-1234"));
            Assert.Equal(tLicTypes.Basic, lic.licLevel);
            Assert.Equal(1, changed);
        }

        [Fact]
        public void IniFile_WritesAndReadsBackValuesOfASection()
        {
            string path = Path.Combine(Path.GetTempPath(), "DtmUiTests_" + System.Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                var ini = new iniFile(path);
                Assert.Equal("", ini.ReadValue("LicenseData", "City"));
                ini.WriteValue("LicenseData", "City", "Bern");
                ini.WriteValue("Other", "City", "Wien");
                ini.WriteValue("LicenseData", "City", "Basel");
                Assert.Equal("Basel", new iniFile(path).ReadValue("LicenseData", "City"));
                Assert.Equal("Wien", new iniFile(path).ReadValue("Other", "City"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
