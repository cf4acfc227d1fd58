/*
 * Starts Uninstall.bat from the application's folder, then exits without waiting.
 */
using System;
using System.Diagnostics;


namespace UninstallApp {
    class Program {
        static void Main(string[] args) {
            Process.Start(AppDomain.CurrentDomain.BaseDirectory + "Uninstall.bat");
        }
    }
}
