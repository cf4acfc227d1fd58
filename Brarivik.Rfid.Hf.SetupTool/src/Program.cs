using System;
using System.Windows.Forms;

namespace Brarivik.Rfid.Hf.SetupTool
{
    internal static class Program
    {
        /// <summary>
        /// Runs the setup form; the first argument is the language (ISO 639-1), English if none is given.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new RfidHfReaderSetupUi(args.Length > 0 ? args[0] : "en"));
        }
    }
}
