using System.IO;
using Brarivik.Model.Common.ExtensionLib;
using Brarivik.Model.License;
using Xunit;

namespace DtmUi.Tests
{
    public class LicenseTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("ABCD-EFGH-1234")]
        [InlineData("00000000")]
        public void CheckLicense_RefusesEveryCodeAndTheLevelStaysBasic(string code)
        {
            var lic = new CLicInfo();
            int changed = 0;
            lic.OnFunctionChanged += () => changed++;
            lic.Init("dtm.lic", "TRFID", tLicTypes.Light | tLicTypes.Prof);
            Assert.False(lic.CheckLicense(code));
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
