using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TrayServer
{
    /// <summary>
    /// About dialog: product, version, copyright, company and the link to the documentation.
    /// </summary>
    internal class AboutBox : Form
    {
        /// <summary>
        /// Documentation page of the running server; set at start once the address is known.
        /// </summary>
        public static string LicenseLink = "";

        public AboutBox()
        {
            Text = Multilanguage.Localized.Message("labelAbout", "") + " " + AssemblyTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(380, 190);

            var lines = new[] { AssemblyProduct, "Version " + AssemblyVersion, AssemblyCopyright, AssemblyCompany, AssemblyDescription };
            for (var i = 0; i < lines.Length; i++)
                Controls.Add(new Label { Text = lines[i], Location = new Point(12, 12 + i * 22), AutoSize = true });

            var link = new LinkLabel { Text = LicenseLink, Location = new Point(12, 12 + lines.Length * 22), Size = new Size(356, 20), AutoEllipsis = true };
            link.LinkClicked += (s, e) => ShellStarter.Start(LicenseLink);
            Controls.Add(link);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(293, 155) };
            Controls.Add(ok);
            AcceptButton = ok;
        }

        private static T Attribute<T>() where T : Attribute
        {
            return (T)System.Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(T));
        }

        public static string AssemblyTitle => Attribute<AssemblyTitleAttribute>()?.Title ?? Assembly.GetExecutingAssembly().GetName().Name;
        public static string AssemblyVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public static string AssemblyDescription => Attribute<AssemblyDescriptionAttribute>()?.Description ?? "";
        public static string AssemblyProduct => Attribute<AssemblyProductAttribute>()?.Product ?? "";
        public static string AssemblyCopyright => Attribute<AssemblyCopyrightAttribute>()?.Copyright ?? "";
        public static string AssemblyCompany => Attribute<AssemblyCompanyAttribute>()?.Company ?? "";
    }
}
