using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;

namespace QPlus
{
    /// <summary>
    /// Strip above the design area that shows the project's name, customer, designer and dates.
    /// </summary>
    public class ucProjectInfoBox : UserControl
    {
        private ucProjectBox _parent;
        private frmMain _frmMain;
        private LabelControl lblProjectName;
        private LabelControl lblCustomer;
        private LabelControl lblDesignedBy;
        private LabelControl lblDate;
        private string _strCustomer = "Customer";
        private string _strDesignedBy = "Designed by";
        private string _strDate = "Created";

        public ucProjectInfoBox()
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
            _strCustomer = node.Attributes["Main_ProjectInfo_Customer"].Value;
            _strDesignedBy = node.Attributes["Main_ProjectInfo_DesignedBy"].Value;
            _strDate = node.Attributes["Main_ProjectInfo_CreateDate"].Value;
            if (_parent != null) updateProjectInfo();
        }

        internal void updateProjectInfo()
        {
            QPlusLib.Project p = _parent._Project;
            lblProjectName.Text = p.ProjectName;
            lblCustomer.Text = _strCustomer + ": " + p.customerName;
            lblDesignedBy.Text = _strDesignedBy + ": " + p.designedBy;
            lblDate.Text = _strDate + ": " + p.createDate.ToShortDateString();
        }

        private LabelControl addLabel(string name, int width)
        {
            LabelControl l = new LabelControl();
            l.Name = name;
            l.AutoSizeMode = LabelAutoSizeMode.None;
            l.Dock = DockStyle.Left;
            l.Width = width;
            l.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.Controls.Add(l);
            l.BringToFront();
            return l;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.lblProjectName = addLabel("lblProjectName", 260);
            this.lblProjectName.Appearance.Font = new Font("Segoe UI", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.lblCustomer = addLabel("lblCustomer", 220);
            this.lblDesignedBy = addLabel("lblDesignedBy", 220);
            this.lblDate = addLabel("lblDate", 200);
            this.BackColor = Color.White;
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "ucProjectInfoBox";
            this.Padding = new Padding(6, 0, 0, 0);
            this.Size = new Size(900, 30);
            this.ResumeLayout(false);
        }
    }
}
