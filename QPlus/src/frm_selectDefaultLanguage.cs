using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace QPlus
{
    /// <summary>
    /// Lets the user pick the program language. The chosen language folder's files are copied
    /// into lang\default, which every window reads its texts from, and default.txt keeps the
    /// name. Opened from the main window, the open windows reload their texts at once.
    /// </summary>
    public class frm_selectDefaultLanguage : Form
    {
        /// <summary>Set when the main window is already open and must take the new texts.</summary>
        public bool _openFromMainFrm = false;
        private ucProjectBox _parent;
        /// <summary>Folders that are not languages to choose: the active copy and the sources of the copies.</summary>
        private static readonly string[] _notLanguages = { "default", "ch", "Korean" };
        private readonly string _langPath = Path.Combine(Application.StartupPath, "lang");
        private ListBox lstLanguage;
        private CButton btnOk;

        public frm_selectDefaultLanguage()
        {
            InitializeComponent();
            foreach (string dir in Directory.GetDirectories(_langPath).Select(Path.GetFileName).OrderBy(x => x))
            {
                if (!_notLanguages.Contains(dir)) lstLanguage.Items.Add(dir);
            }
            string defaultFile = Path.Combine(_langPath, "default", "default.txt");
            if (File.Exists(defaultFile)) lstLanguage.SelectedItem = File.ReadAllText(defaultFile);
            if (lstLanguage.SelectedIndex < 0 && lstLanguage.Items.Count > 0) lstLanguage.SelectedIndex = 0;
        }

        internal void setParent(ucProjectBox p)
        {
            _parent = p;
        }

        /// <summary>Makes the named language the default one.</summary>
        internal void selectLanguage(string language)
        {
            string source = Path.Combine(_langPath, language);
            string target = Path.Combine(_langPath, "default");
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            File.WriteAllText(Path.Combine(target, "default.txt"), language);

            if (_openFromMainFrm)
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f != this) invalidateAll(f);
                }
            }
        }

        private static void invalidateAll(Control c)
        {
            c.Invalidate();
            foreach (Control child in c.Controls) invalidateAll(child);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (lstLanguage.SelectedItem == null) return;
            selectLanguage(lstLanguage.SelectedItem.ToString());
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lstLanguage = new ListBox();
            this.btnOk = new CButton();
            this.SuspendLayout();
            this.lstLanguage.Dock = DockStyle.Fill;
            this.lstLanguage.Name = "lstLanguage";
            this.lstLanguage.DoubleClick += new EventHandler(this.btnOk_Click);
            this.btnOk.Dock = DockStyle.Bottom;
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "OK";
            this.btnOk.Height = 32;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.Controls.Add(this.lstLanguage);
            this.Controls.Add(this.btnOk);
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_selectDefaultLanguage";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Size = new Size(300, 260);
            this.Text = "Language";
            this.ResumeLayout(false);
        }
    }
}
