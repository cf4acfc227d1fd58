using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QPlus
{
    /// <summary>
    /// One tab of the bottom project list: shows a project's file name, brings the project to the
    /// front on click and closes it with its x button.
    /// </summary>
    public class ucProjectLabel : UserControl
    {
        private frmMain _frmMain;
        /// <summary>The project's file name as frmMain knows it; it identifies the project.</summary>
        public string fullFilePath = string.Empty;
        private Label lblName;
        private Label btnClose;

        public ucProjectLabel()
        {
            InitializeComponent();
        }

        internal void setParent(frmMain p)
        {
            _frmMain = p;
        }

        internal void setProjecTInfo(string projectName, string fileName)
        {
            fullFilePath = fileName;
            changeFilePath(fileName);
        }

        internal void changeFilePath(string newPath)
        {
            lblName.Text = Path.GetFileName(newPath);
        }

        internal void select()
        {
            BackColor = Color.White;
            lblName.Font = new Font(lblName.Font, FontStyle.Bold);
        }

        internal void deselect()
        {
            BackColor = Color.FromArgb(255, 236, 236, 236);
            lblName.Font = new Font(lblName.Font, FontStyle.Regular);
        }

        internal void setHideCloseButton()
        {
            btnClose.Visible = false;
        }

        internal void setShowCloseButton()
        {
            btnClose.Visible = true;
        }

        private void lblName_Click(object sender, EventArgs e)
        {
            _frmMain.setProjectFile(fullFilePath);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            _frmMain.closeProject(fullFilePath);
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.btnClose = new Label();
            this.SuspendLayout();
            this.lblName.Dock = DockStyle.Fill;
            this.lblName.Name = "lblName";
            this.lblName.TextAlign = ContentAlignment.MiddleCenter;
            this.lblName.Cursor = Cursors.Hand;
            this.lblName.Click += new EventHandler(this.lblName_Click);
            this.btnClose.Dock = DockStyle.Right;
            this.btnClose.Name = "btnClose";
            this.btnClose.Text = "x";
            this.btnClose.Width = 20;
            this.btnClose.TextAlign = ContentAlignment.MiddleCenter;
            this.btnClose.Cursor = Cursors.Hand;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnClose);
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "ucProjectLabel";
            this.Size = new Size(160, 40);
            this.ResumeLayout(false);
        }
    }
}
