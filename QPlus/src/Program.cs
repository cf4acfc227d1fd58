using System;
using System.Windows.Forms;

namespace QPlus
{
    static class Program
    {
        /// <summary>
        /// Opens the main window; a .qplus path as first argument is loaded into it.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain(args.Length > 0 ? args[0] : ""));
        }
    }
}
