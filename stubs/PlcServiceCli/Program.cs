// Stand-in for PlcServiceCli.exe (CODESYS PLC command-line tool): the real tool is not available here.
using System;

namespace PlcServiceCli
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.Error.WriteLine("PlcServiceCli: the CODESYS PLC service tool is not available on this system.");
            return 1;
        }
    }
}
