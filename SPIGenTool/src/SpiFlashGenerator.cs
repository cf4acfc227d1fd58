/*
 * Walks a source directory recursively and packs every file it finds into a flash image written to
 * disk. Each file's path relative to the source root becomes its short path, which is hashed and
 * typed. The file's content is then read and possibly compressed before the container lays out the
 * image.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace SPIGenTool
{
    public class SpiFlashGenerator
    {
        public SpiFlashGenerator()
        {
        }

        /// <summary>
        /// Directories are recursed into and only files are returned, so no directory entries end
        /// up in the image.
        /// </summary>
        protected List<string> GetAllFilesInPath(string aPath)
        {
            var files = new List<string>();
            foreach (var filePath in Directory.EnumerateFileSystemEntries(aPath))
            {
                if (Directory.Exists(filePath))
                {
                    files.AddRange(GetAllFilesInPath(filePath));
                }
                if (File.Exists(filePath))
                {
                    files.Add(filePath);
                }
            }
            return files;
        }

        public void ExportToFile(string srcPath, string aBinFilename)
        {
            var files = GetAllFilesInPath(srcPath);

            var flashContent = new SpiFlashContent();

            // Add each file to the fsContent list
            foreach (var filePath in files)
            {
                // Example: source "web" and file "web\css\a.css" give "\css\a.css", which is
                // hashed as "/css/a.css".
                var shortPath = filePath.Substring(srcPath.Length);
                // Prefix directory separator char if not there
                if (shortPath[0] != Path.DirectorySeparatorChar)
                {
                    shortPath = Path.DirectorySeparatorChar + shortPath;
                }

                // The initializer sets LongPath, which ReadContent reads, and ShortPath, which may
                // throw on illegal characters.
                var fileContent = new SpiFileContent()
                {
                    LongPath = filePath,
                    ShortPath = shortPath
                };
                fileContent.ReadContent();
                flashContent.FileContents.Add(fileContent);
            }

            var binContent = flashContent.BuildContent();

            File.WriteAllBytes(aBinFilename, binContent);

        }
    }
}
