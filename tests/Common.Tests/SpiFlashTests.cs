using System;
using System.IO;
using SPIGenTool;
using Xunit;

namespace Common.Tests
{
    public class SpiFlashTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "spi-" + Guid.NewGuid().ToString("N"));
        private readonly string _src;
        private readonly string _bin;

        public SpiFlashTests()
        {
            _src = Path.Combine(_dir, "web");
            _bin = Path.Combine(_dir, "flash.bin");
            Directory.CreateDirectory(Path.Combine(_src, "js"));
            File.WriteAllText(Path.Combine(_src, "index.html"), string.Concat(System.Linq.Enumerable.Repeat("<p>hello</p>", 50)));
            File.WriteAllBytes(Path.Combine(_src, "js", "a.js"), new byte[] { 1, 2, 3, 4, 5 });
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Theory]
        [InlineData("")]
        [InlineData("/")]
        public void BuildsImageAndVerifiesItAgainstTheFolder(string trailing)
        {
            new SpiFlashGenerator().ExportToFile(_src + trailing, _bin);

            Assert.True(new SpiFlashVerification().Verify(_bin, _src + trailing));
            var content = SpiFlashContent.FromBytes(File.ReadAllBytes(_bin));
            Assert.Equal(File.ReadAllBytes(Path.Combine(_src, "index.html")), content.GetFlashContent("/index.html"));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, content.GetFlashContent("/js/a.js"));
        }

        [Fact]
        public void ImageFromARelativeFolderKeepsItsPaths()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "site", "sitemap"));
            File.WriteAllText(Path.Combine(_dir, "site", "website.html"), "<p>site</p>");
            File.WriteAllText(Path.Combine(_dir, "site", "sitemap", "a.xml"), "<a/>");
            var cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _dir;
            try
            {
                new SpiFlashGenerator().ExportToFile("site", _bin);
                Assert.True(new SpiFlashVerification().Verify(_bin, "site"));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            var content = SpiFlashContent.FromBytes(File.ReadAllBytes(_bin));
            Assert.Equal("<p>site</p>", System.Text.Encoding.ASCII.GetString(content.GetFlashContent("/website.html")));
            Assert.Equal("<a/>", System.Text.Encoding.ASCII.GetString(content.GetFlashContent("/sitemap/a.xml")));
        }

        [Fact]
        public void VerifyThrowsWhenAFileChanged()
        {
            new SpiFlashGenerator().ExportToFile(_src, _bin);
            File.WriteAllBytes(Path.Combine(_src, "js", "a.js"), new byte[] { 1, 2, 3, 4, 6 });

            Assert.Throws<Exception>(() => new SpiFlashVerification().Verify(_bin, _src));
        }

        [Fact]
        public void DamagedImageIsRejected()
        {
            new SpiFlashGenerator().ExportToFile(_src, _bin);
            var bytes = File.ReadAllBytes(_bin);
            bytes[bytes.Length - 10] ^= 0xFF;

            var ex = Assert.Throws<Exception>(() => SpiFlashContent.FromBytes(bytes));
            Assert.Equal("CRC mismatch", ex.Message);
        }
    }
}
