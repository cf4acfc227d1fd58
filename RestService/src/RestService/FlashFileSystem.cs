/*
 * Exposes a flash image as an OWIN file system: the image is parsed once, and each lookup wraps it
 * in a FlashFileInfo.
 */
namespace RestService
{
    using System;
    using System.Collections.Generic;

    using Microsoft.Owin.FileSystems;
    using SPIGenTool;

    public class FlashFileSystem : IFileSystem
    {
        private SpiFlashContent flashContent;

        public FlashFileSystem(byte[] bytes)
        {
            flashContent = SpiFlashContent.FromBytes(bytes);
        }

        /// <summary>
        /// FlashFileInfo handles its own read errors, so false results only from exceptions outside
        /// that guard, such as a null subpath.
        /// </summary>
        public bool TryGetFileInfo(string subpath, out IFileInfo fileInfo)
        {
            try {
                fileInfo = new FlashFileInfo(subpath, flashContent);
                return true;
            } catch (Exception) {
                fileInfo = null;
                return false;                
            }
        }

        public bool TryGetDirectoryContents(string subpath, out IEnumerable<IFileInfo> contents)
        {
            // Directory listing is not supported, so no folder can be browsed.
            contents = null;
            return false;
        }
    }
}
