using System;
using System.IO;
using System.Windows.Forms;

namespace setToOrigin
{
    class Program
    {
        static void Main(string[] args)
        {
            String sPath = Application.StartupPath + "\\DefaultDatas\\";
            String sPath1 = Application.StartupPath + "\\";

            string _strLang = File.ReadAllText(Application.StartupPath + "\\lang\\default\\default.txt");
            // Exact match on the whole file text, so a trailing newline or BOM-free variance in
            // default.txt sends Chinese installs down the else branch.
            if (_strLang == "中文")
            {
                File.Copy(sPath + "product - Chinese.bin", sPath1 + "product - Chinese.bin", true);
            }
            else
            {
                File.Copy(sPath + "product.bin", sPath1 + "product.bin", true);
            }
             
            File.Copy(sPath + "TestCondition.bin", sPath1 + "TestCondition.bin", true);
            File.Copy(sPath + "waterSource.bin", sPath1 + "waterSource.bin", true);
            File.Copy(sPath + "waterType.bin", sPath1 + "waterType.bin", true);
            MessageBox.Show("System Initialized!");
            // Runs only if every copy succeeded; any missing file throws first.
            System.Diagnostics.Process.Start(Path.Combine(Application.StartupPath, "QPlus.exe"));
        }
    }
}
