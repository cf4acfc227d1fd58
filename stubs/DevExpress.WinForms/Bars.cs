// Stand-in for DevExpress WinForms (XtraBars.Alerter, XtraSplashScreen, XtraSpreadsheet): toast, splash form and spreadsheet members QPlus calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Alerter
{
    public enum AlertFormLocation { TopLeft, TopRight, BottomLeft, BottomRight }

    /// <summary>Shows a small caption/text window in a corner of the owner's screen for a few seconds.</summary>
    public class AlertControl : Component
    {
        public AlertControl() { }
        public AlertControl(IContainer container) { container?.Add(this); }
        public AlertFormLocation FormLocation { get; set; } = AlertFormLocation.BottomRight;
        public int AutoFormDelay { get; set; } = 3000;

        public void Show(Form owner, string caption, string text)
        {
            var f = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, Text = caption, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Size = new Size(260, 90) };
            f.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(8) });
            Rectangle area = Screen.FromControl(owner ?? (Control)f).WorkingArea;
            bool right = FormLocation == AlertFormLocation.TopRight || FormLocation == AlertFormLocation.BottomRight;
            bool bottom = FormLocation == AlertFormLocation.BottomLeft || FormLocation == AlertFormLocation.BottomRight;
            f.Location = new Point(right ? area.Right - f.Width : area.Left, bottom ? area.Bottom - f.Height : area.Top);
            var timer = new Timer { Interval = AutoFormDelay };
            timer.Tick += (s, e) => { timer.Dispose(); f.Close(); };
            f.Show(owner);
            timer.Start();
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Shows a splash form while the parent form loads and closes it once the parent is shown.</summary>
    public class SplashScreenManager : Component
    {
        Form _splash;
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
            _splash = (Form)Activator.CreateInstance(splashFormType);
            _splash.StartPosition = FormStartPosition.CenterScreen;
            _splash.Show();
            _splash.Update();
            parentForm.Shown += (s, e) => { if (_splash != null) { _splash.Close(); _splash = null; } };
        }
    }
}

namespace DevExpress.XtraSpreadsheet
{
    public class SpreadsheetControl : Control
    {
        /// <summary>No PDF writer stands behind this stand-in.</summary>
        public void ExportToPdf(string fileName)
        {
            throw new NotSupportedException("PDF export is not available in the DevExpress stand-in.");
        }
    }
}
