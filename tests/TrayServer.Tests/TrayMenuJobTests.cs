using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace TrayServer.Tests
{
    /// <summary>
    /// The tray menu, opened with a right click on the icon in a system tray and clicked with xdotool.
    /// </summary>
    [Collection("tray")]
    public class TrayMenuJobTests
    {
        // Middle of each row of the menu (with -s and a log file), from the menu's top edge.
        private const int OpenInBrowser = 13, SimulateUsbMaster = 35, About = 57, OpenLogFile = 79, Exit = 107;

        [Fact]
        public void MenuOpensPageSwitchesSimulationShowsAboutOpensLogAndExits()
        {
            using (var host = new TrayHost($"--serverUrl http://127.0.0.1:{TrayHost.FreePort()}/ --path web --logFile tas.log -s", tray: true))
            {
                var x11 = File.ReadAllLines(Path.Combine(host.Dir, "x11"));
                string X(string tool, string arguments)
                {
                    var info = new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
                    info.EnvironmentVariables["DISPLAY"] = x11[0];
                    info.EnvironmentVariables["XAUTHORITY"] = x11[1];
                    using (var process = Process.Start(info))
                    {
                        var output = process.StandardOutput.ReadToEndAsync();
                        if (!process.WaitForExit(10000))
                            process.Kill();
                        return output.Result;
                    }
                }
                string Xdo(string arguments) => X("xdotool", arguments);
                void Click(int row)
                {
                    // The icon sits at the left of the tray at the top of the screen; the menu opens
                    // at the pointer as an unnamed top-level window.
                    Xdo("mousemove 13 13 click 3");
                    string menu = null;
                    Assert.True(TrayHost.WaitFor(() => (menu = Xdo("search --onlyvisible --maxdepth 1 --name ^$ getwindowgeometry --shell %@")
                        .Split(new[] { "WINDOW=" }, StringSplitOptions.None).FirstOrDefault(w => w.Contains("\nX=13\nY=13\n"))) != null, 10), host.Output);
                    Xdo($"mousemove --window {menu.Split('\n')[0]} 60 {row} click 1");
                }
                bool LogHeaderShows(string master)
                {
                    host.Login("tray");
                    return host.Log.Contains(", USB-Master " + master + "\n");
                }

                // The icon docks in the tray (a second child of its panel) after the server started.
                Assert.True(TrayHost.WaitFor(() => X("xwininfo", "-tree -name panel").Contains("2 children"), 20), host.Output);
                Click(OpenInBrowser);
                Assert.True(TrayHost.WaitFor(() => host.OpenedPages.Length == 2, 10), host.Output);
                Assert.Equal(host.OpenedPages[0], host.OpenedPages[1]);

                Assert.True(LogHeaderShows("not connected"), host.Log);
                Click(SimulateUsbMaster);
                Xdo("search --sync --onlyvisible --name ^OK$ mousemove --window %1 10 10 click 1");
                Assert.True(TrayHost.WaitFor(() => LogHeaderShows("Simulation"), 10), host.Log);
                Click(SimulateUsbMaster);
                Xdo("search --sync --onlyvisible --name ^OK$ mousemove --window %1 10 10 click 1");
                Assert.True(TrayHost.WaitFor(() => LogHeaderShows("not connected"), 10), host.Log);

                Click(About);
                Assert.NotEqual("", Xdo("search --sync --onlyvisible --name \"^About TrayServer$\""));
                Xdo("search --sync --onlyvisible --name ^OK$ mousemove --window %1 10 10 click 1");

                Click(OpenLogFile);
                Assert.True(TrayHost.WaitFor(() => host.OpenedPages.Length == 3, 10), host.Output);
                Assert.Equal("tas.log", host.OpenedPages[2]);

                Click(Exit);
                Assert.True(TrayHost.WaitFor(() => host.HasExited, 10), host.Output);
            }
        }
    }
}
