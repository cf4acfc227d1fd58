/*
 * Represents one requested file for the OWIN static file middleware, with its whole content loaded
 * eagerly in the constructor. A file at the same relative path under the current working directory
 * takes priority. Otherwise the bytes come from the flash image. If either step fails, the content
 * is left empty.
 */
namespace RestService
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    using Microsoft.Owin.FileSystems;

    using SPIGenTool;

    public class FlashFileInfo : IFileInfo
    {
        private string _path;
        private string _name;
        private byte[] _bytes;

        public FlashFileInfo(string path, SpiFlashContent flashContent)
        {
            _path = path;
            // Name is the last path segment: "/css/site.css" gives "site.css".
            _name = GetNameFromPath($"file:/{path}");
            try
            {
                // The OWIN subpath starts with '/', so after conversion to the system's separator
                // it can be appended directly: "C:\app" + "\index.html".
                var localpath = path.Replace('/', Path.DirectorySeparatorChar);
                var hostDirectory = System.IO.Directory.GetCurrentDirectory();
                var forhost = hostDirectory+localpath;
                Trace.WriteLine(forhost);
                // The containment check rejects subpaths such as "/../secret.txt" that resolve
                // outside the host directory; these fall back to the flash image.
                if (IsInsideFolder(forhost, hostDirectory) && System.IO.File.Exists(forhost))
                {
                    Trace.WriteLine("Found:"+forhost);
                    _bytes = File.ReadAllBytes(forhost);
                }
                else
                {
                    _bytes = flashContent.GetFlashContent(_path);
                }


            }
            catch (Exception exception)
            {
                // Errors leave empty content instead of throwing, so the file is still reported as
                // existing, with length 0.
                _bytes = new byte[0];
            }
        }

        private static bool IsInsideFolder(string candidatePath, string baseFolder)
        {
            try
            {
                // A trailing separator is appended before the prefix test, so "C:\app2\x" does not
                // count as inside "C:\app".
                var root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(candidatePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string GetNameFromPath(string path)
        {
            return path.Split(new[] { '/' }).Last();
        }

        public Stream CreateReadStream()
        {
            // Each call returns a new read-only stream over the same buffer.
            return new MemoryStream(_bytes, false);
        }

        public long Length
        {
            get
            {
                return _bytes.Length;
            }
        }
        public string PhysicalPath
        {
            get
            {
                // Always uses backslashes, whatever the host platform's separator is.
                return _path.Replace("/", @"\");
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
        }

        public DateTime LastModified
        {
            get
            {
                // Every file shares the entry assembly's write time as its timestamp. It falls
                // back to the current local time when no entry assembly file is available.
                var path = Assembly.GetEntryAssembly()?.Location;

                if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
                {
                    return System.IO.File.GetLastWriteTimeUtc(path);
                }

                return DateTime.Now;
            }
        }

        public bool IsDirectory
        {
            get
            {
                return false;
            }
        }

    }
}
