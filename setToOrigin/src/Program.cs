/*
 * Resets the program's data by copying default .bin files from DefaultDatas over those in the
 * startup folder, choosing the product file by the saved language, then reports and starts
 * QPlus.exe.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace setToOrigin
{
    class Program
    {
        static void Main(string[] args)
        {
            String defaultDataPath = Application.StartupPath + "\\DefaultDatas\\";
            String targetPath = Application.StartupPath + "\\";

            string language = File.ReadAllText(Application.StartupPath + "\\lang\\default\\default.txt");
            // Only text exactly equal to 中文, with no trailing newline, selects the Chinese product
            // file.
            if (language == "中文")
            {
                File.Copy(defaultDataPath + "product - Chinese.bin", targetPath + "product - Chinese.bin", true);
            }
            else
            {
                File.Copy(defaultDataPath + "product.bin", targetPath + "product.bin", true);
            }
             
            // Passing true overwrites existing files, and a missing source throws before the
            // message and launch.
            File.Copy(defaultDataPath + "TestCondition.bin", targetPath + "TestCondition.bin", true);
            File.Copy(defaultDataPath + "waterSource.bin", targetPath + "waterSource.bin", true);
            File.Copy(defaultDataPath + "waterType.bin", targetPath + "waterType.bin", true);
            MessageBox.Show("System Initialized!");
            System.Diagnostics.Process.Start(Path.Combine(Application.StartupPath, "QPlus.exe"));
        }
    }
}
