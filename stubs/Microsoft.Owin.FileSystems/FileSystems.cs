// Stand-in for Microsoft.Owin.FileSystems: file system abstraction and the folder-backed one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Owin.FileSystems
{
    public interface IFileInfo
    {
        long Length { get; }
        string PhysicalPath { get; }
        string Name { get; }
        DateTime LastModified { get; }
        bool IsDirectory { get; }
        Stream CreateReadStream();
    }

    public interface IFileSystem
    {
        bool TryGetFileInfo(string subpath, out IFileInfo fileInfo);
        bool TryGetDirectoryContents(string subpath, out IEnumerable<IFileInfo> contents);
    }

    /// <summary>
    /// Files below a root folder; paths that lead outside it are not found.
    /// </summary>
    public class PhysicalFileSystem : IFileSystem
    {
        public PhysicalFileSystem(string root)
        {
            Root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        public string Root { get; }

        private string GetFullPath(string subpath)
        {
            var relative = (subpath ?? "").TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            var full = Path.GetFullPath(Path.Combine(Root, relative));
            return (full + Path.DirectorySeparatorChar).StartsWith(Root, StringComparison.Ordinal) ? full : null;
        }

        public bool TryGetFileInfo(string subpath, out IFileInfo fileInfo)
        {
            var full = GetFullPath(subpath);
            if (full != null && File.Exists(full))
            {
                fileInfo = new PhysicalFileInfo(new FileInfo(full));
                return true;
            }
            if (full != null && Directory.Exists(full))
            {
                fileInfo = new PhysicalDirectoryInfo(new DirectoryInfo(full));
                return true;
            }
            fileInfo = null;
            return false;
        }

        public bool TryGetDirectoryContents(string subpath, out IEnumerable<IFileInfo> contents)
        {
            var full = GetFullPath(subpath);
            if (full == null || !Directory.Exists(full))
            {
                contents = null;
                return false;
            }
            var dir = new DirectoryInfo(full);
            contents = dir.GetDirectories().Select(d => (IFileInfo)new PhysicalDirectoryInfo(d))
                .Concat(dir.GetFiles().Select(f => (IFileInfo)new PhysicalFileInfo(f))).ToList();
            return true;
        }

        private class PhysicalFileInfo : IFileInfo
        {
            private readonly FileInfo _info;
            public PhysicalFileInfo(FileInfo info) { _info = info; }
            public long Length => _info.Length;
            public string PhysicalPath => _info.FullName;
            public string Name => _info.Name;
            public DateTime LastModified => _info.LastWriteTimeUtc;
            public bool IsDirectory => false;
            public Stream CreateReadStream() => new FileStream(PhysicalPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        private class PhysicalDirectoryInfo : IFileInfo
        {
            private readonly DirectoryInfo _info;
            public PhysicalDirectoryInfo(DirectoryInfo info) { _info = info; }
            public long Length => -1;
            public string PhysicalPath => _info.FullName;
            public string Name => _info.Name;
            public DateTime LastModified => _info.LastWriteTimeUtc;
            public bool IsDirectory => true;
            public Stream CreateReadStream() => null;
        }
    }
}
