using System;
using System.Drawing;
using System.Windows.Forms;

namespace TrayServer
{
    /// <summary>
    /// Asks for another port when the configured one is locked.
    /// </summary>
    internal class BlockedPortForm : Form
    {
        private readonly NumericUpDown _port;

        public BlockedPortForm(string url)
        {
            Text = Properties.Settings.Default.AppName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 110);

            var uri = new Uri(url);
            Controls.Add(new Label { Text = "The port " + uri.Port + " of " + url + " is locked. Choose another port:", Location = new Point(12, 12), Size = new Size(336, 34) });
            _port = new NumericUpDown { Minimum = 1, Maximum = 65535, Value = uri.Port, Location = new Point(12, 50), Width = 100 };
            Controls.Add(_port);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 78) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 78) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public int Port => (int)_port.Value;
    }
}
