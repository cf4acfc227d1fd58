using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace QPlus
{
    /// <summary>
    /// Menu UI for the "Properties" tab: project information and the element spec sheet.
    /// </summary>
    public class ucMenu_Properties : UserControl
    {
        private ucProjectBox _parent;
        private frmMain _frmMain;
        private CButton btnProjectInfo;
        private CButton btnSpecSheet;

        public ucMenu_Properties()
        {
            InitializeComponent();
        }

        internal void setParent(ucProjectBox p)
        {
            _parent = p;
        }

        internal void setLanguageParent(frmMain p)
        {
            _frmMain = p;
        }

        public void setLanguageNode(XmlNode node)
        {
            LanguageSupporter.changeText(btnProjectInfo, node, "Main_Tab_Properties_ProjectInfo");
            LanguageSupporter.changeText(btnSpecSheet, node, "Main_Tab_Properties_SpecSheet");
        }

        private void btnProjectInfo_Click(object sender, EventArgs e)
        {
            _parent.showProjectInfoEditBox();
        }

        private void btnSpecSheet_Click(object sender, EventArgs e)
        {
            _parent.showSpecSheet();
        }

        private void InitializeComponent()
        {
            this.btnProjectInfo = new CButton();
            this.btnSpecSheet = new CButton();
            this.SuspendLayout();
            this.btnProjectInfo.Dock = DockStyle.Left;
            this.btnProjectInfo.Name = "btnProjectInfo";
            this.btnProjectInfo.Text = "Project Information";
            this.btnProjectInfo.Width = 140;
            this.btnProjectInfo.Click += new EventHandler(this.btnProjectInfo_Click);
            this.btnSpecSheet.Dock = DockStyle.Left;
            this.btnSpecSheet.Name = "btnSpecSheet";
            this.btnSpecSheet.Text = "Spec Sheet";
            this.btnSpecSheet.Width = 140;
            this.btnSpecSheet.Click += new EventHandler(this.btnSpecSheet_Click);
            this.Controls.Add(this.btnSpecSheet);
            this.Controls.Add(this.btnProjectInfo);
            this.BackColor = Color.White;
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "ucMenu_Properties";
            this.Padding = new Padding(3, 4, 3, 4);
            this.Size = new Size(800, 80);
            this.ResumeLayout(false);
        }
    }
}
