using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace QPlus
{
    /// <summary>
    /// Menu UI for the "Design" tab: opens the system configuration, scaling control, permeate
    /// tank and unit windows and the design wizard of the project.
    /// </summary>
    public class ucMenu_Design : UserControl
    {
        private ucProjectBox _parent;
        private frmMain _frmMain;
        private CButton btnSystemConfiguration;
        private CButton btnScalingControl;
        private CButton btnPermeateTank;
        private CButton btnUnits;
        private CButton btnWizard;

        public ucMenu_Design()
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
            LanguageSupporter.changeText(btnSystemConfiguration, node, "Main_Tab_Design_SystemConfiguration");
            LanguageSupporter.changeText(btnScalingControl, node, "Main_Tab_Design_ScalingControl");
            LanguageSupporter.changeText(btnPermeateTank, node, "Main_Tab_Design_PermeateTank");
            LanguageSupporter.changeText(btnUnits, node, "Main_Tab_Design_Units");
        }

        private void btnSystemConfiguration_Click(object sender, EventArgs e)
        {
            _parent.openform("_windowSystemConfiguration");
        }

        private void btnScalingControl_Click(object sender, EventArgs e)
        {
            _parent.openform("_windowScalingControl");
        }

        private void btnPermeateTank_Click(object sender, EventArgs e)
        {
            _parent.showTankInfo("tank_1");
        }

        private void btnUnits_Click(object sender, EventArgs e)
        {
            _parent.openform("_windowUnits");
        }

        private void btnWizard_Click(object sender, EventArgs e)
        {
            _parent.showWizardForm();
        }

        private CButton addButton(string name, string text, EventHandler click)
        {
            CButton b = new CButton();
            b.Name = name;
            b.Text = text;
            b.Dock = DockStyle.Left;
            b.Width = 140;
            b.Click += click;
            this.Controls.Add(b);
            b.BringToFront();
            return b;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.btnSystemConfiguration = addButton("btnSystemConfiguration", "System Configuration", this.btnSystemConfiguration_Click);
            this.btnScalingControl = addButton("btnScalingControl", "Scaling Control", this.btnScalingControl_Click);
            this.btnPermeateTank = addButton("btnPermeateTank", "Permeate Tank", this.btnPermeateTank_Click);
            this.btnUnits = addButton("btnUnits", "Units", this.btnUnits_Click);
            this.btnWizard = addButton("btnWizard", "Design Wizard", this.btnWizard_Click);
            this.BackColor = Color.White;
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "ucMenu_Design";
            this.Padding = new Padding(3, 4, 3, 4);
            this.Size = new Size(800, 80);
            this.ResumeLayout(false);
        }
    }
}
