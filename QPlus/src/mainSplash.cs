using System.Drawing;
using System.Windows.Forms;

namespace QPlus
{
    /// <summary>
    /// Splash window shown by the main form's SplashScreenManager while the program starts.
    /// </summary>
    public class mainSplash : Form
    {
        public mainSplash()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            BackColor = Color.White;
            Size = new Size(420, 200);
            Controls.Add(new Label { Text = "Q+  Loading...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Segoe UI", 20F) });
        }
    }
}
