using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Common.Tests
{
    public class UninstallAppTests
    {
        [Fact]
        public void RunsUninstallBatBesideTheExe()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            var bat = Path.Combine(dir, "Uninstall.bat");
            var marker = Path.Combine(dir, "uninstall-ran.txt");
            File.WriteAllText(bat, "#!/bin/sh\necho ran > \"" + marker + "\"\n");
            Process.Start("chmod", "+x \"" + bat + "\"").WaitForExit();
            try
            {
                // Started as a program, as users start it: mono sets the exe's folder as its base.
                var exe = Path.Combine(dir, "UninstallApp.exe");
                Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }).WaitForExit();

                for (var i = 0; i < 50 && !File.Exists(marker); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.True(File.Exists(marker));
            }
            finally
            {
                File.Delete(bat);
                File.Delete(marker);
            }
        }
    }
}
