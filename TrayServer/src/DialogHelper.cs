using System.Drawing;
using System.Windows.Forms;

namespace TrayServer
{
    /// <summary>
    /// A message box with two buttons of free text.
    /// </summary>
    internal static class DialogHelper
    {
        public static DialogResult DialogBox(string title, string text, string button1Text, DialogResult button1Result,
            string button2Text, DialogResult button2Result)
        {
            using (var form = new Form())
            {
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ClientSize = new Size(400, 130);
                form.Controls.Add(new Label { Text = text, Location = new Point(12, 12), Size = new Size(376, 70) });
                var button1 = new Button { Text = button1Text, DialogResult = button1Result, Location = new Point(232, 95) };
                var button2 = new Button { Text = button2Text, DialogResult = button2Result, Location = new Point(313, 95) };
                form.Controls.Add(button1);
                form.Controls.Add(button2);
                form.AcceptButton = button1;
                return form.ShowDialog();
            }
        }
    }
}
