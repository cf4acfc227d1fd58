using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Plain window for the dialogs ucProjectBox creates whose own layout and logic are not in
    /// the repository. It keeps the project box, the language window and the element name it is
    /// handed, and shows the project's name; the dialogs' own jobs come with their own classes.
    /// </summary>
    public class frmPlainDialog : Form
    {
        protected ucProjectBox _parent;
        protected frmMain _languageParent;
        protected string _name = string.Empty;
        private Label lblInfo = new Label();

        public frmPlainDialog()
        {
            this.StartPosition = FormStartPosition.CenterParent;
            this.Size = new Size(480, 240);
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Text = GetType().Name;
            this.ShowInTaskbar = false;
            lblInfo.Dock = DockStyle.Fill;
            lblInfo.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(lblInfo);
        }

        internal void setParent(ucProjectBox p)
        {
            _parent = p;
        }

        internal void setLanguageParent(frmMain p)
        {
            _languageParent = p;
        }

        internal void setName(string name)
        {
            _name = name;
        }

        internal void updateProjectInfo()
        {
            if (_parent != null)
                lblInfo.Text = _parent._Project.ProjectName + (_name == string.Empty ? string.Empty : " / " + _name);
        }
    }

    public class frmMaxTempConfig : frmPlainDialog { }
    public class frmCompactionCalculation : frmPlainDialog { }
    public class frmCoefficients : frmPlainDialog { }
}
