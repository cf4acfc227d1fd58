/*
 * Parses an existing flash image and checks that each file under a directory is present in it with
 * identical content after any decompression.
 */
using System.IO;

namespace SPIGenTool
{
    public class SpiFlashVerification : SpiFlashGenerator
    {
        SpiFlashContent _flashContent;

        public SpiFlashVerification() : base()
        {
        }

        /// <summary>
        /// Any failure throws instead of returning false. Image entries that have no matching file
        /// on disk are not checked.
        /// </summary>
        public bool Verify(string aBinFileName, string aPath)
        {
            var fileContent = File.ReadAllBytes(aBinFileName);
            _flashContent = SpiFlashContent.FromBytes(fileContent);

            var files = GetAllFilesInPath(aPath);
            // Verify each file against the flash content
            foreach (var filePath in files)
            {
                _flashContent.VerifyFile(aPath, filePath);
            }

            return true;
        }
    }
}
