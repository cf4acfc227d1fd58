using System;
using System.Windows.Forms;

namespace TrayServer
{
    /// <summary>
    /// The tray icon with the menu of ContextMenus.
    /// </summary>
    internal class ProcessIcon : IDisposable
    {
        private readonly NotifyIcon _ni = new NotifyIcon();

        public void Display()
        {
            _ni.Icon = Properties.Resources.TASTE;
            _ni.Text = Properties.Settings.Default.AppName;
            _ni.ContextMenuStrip = new ContextMenus().Create(_ni);
            _ni.Visible = true;
        }

        public void Dispose()
        {
            _ni.Dispose();
        }
    }
}
