/*
 * Copies a directory tree into an open zip archive, walking it with an explicit stack instead of
 * recursion. Each file becomes an entry named by its path relative to the source folder. Each
 * subfolder also gets its own entry ending in a separator, so empty folders survive in the
 * archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Web.Http;

namespace RestService.Extensions
{
    public static class  ZipExtensions
    {
        public static void StructuredZip(this ZipArchive archive,string sourceDirName, CompressionLevel compressionLevel = CompressionLevel.Fastest)
        {
            int succCount = 0;
            int dirCount = 0;
            int failCount = 0;
            Stack<string> dirs = new Stack<string>();
            dirs.Push(sourceDirName);


            do
            {
                var currentDir = dirs.Pop();
                dirCount++;
                foreach (string file in Directory.GetFiles(currentDir))
                {
                    // A file that cannot be added, for example because it is locked, is skipped
                    // and the walk continues.
                    try
                    {
                        // Entry name drops the source prefix and one separator: source "C:\data",
                        // file "C:\data\a\b.txt" gives "a\b.txt". A source path ending in a
                        // separator would lose the first character of every name.
                        archive.CreateEntryFromFile(file, file.Substring(sourceDirName.Length + 1), compressionLevel);
                        succCount++;
                    }
                    catch (Exception e)
                    {
                        failCount++;
                    }
                }
                foreach (string subDir in Directory.GetDirectories(currentDir))
                {
                    string name = subDir.Substring(sourceDirName.Length+1)+Path.DirectorySeparatorChar;
                    archive.CreateEntry(name, CompressionLevel.NoCompression);
                    dirs.Push(subDir);
                }

            } while (dirs.Count > 0);
        }
    }
}
