using System;
using System.Diagnostics;

namespace TrayServer
{
    /// <summary>
    /// Opens a URL or file with the desktop's handler. Mono cannot shell-execute on Unix, so there
    /// xdg-open is started directly.
    /// </summary>
    internal static class ShellStarter
    {
        public static void Start(string target)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false });
            else
                Process.Start(target);
        }
    }
}
