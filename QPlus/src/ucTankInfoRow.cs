using System;
using System.Drawing;
using System.Windows.Forms;

namespace QPlus
{
    /// <summary>
    /// One ion row of the permeate tank panel: a check box to pick the ion for the tank, the name,
    /// and the raw water, adjusted feed and permeate concentrations.
    /// </summary>
    public class ucTankInfoRow : UserControl
    {
        public delegate void checkedChangedHandler(ucTankInfoRow sender, bool checkedValue, string code);
        public event checkedChangedHandler onCheckedChanged;

        /// <summary>Ion code, the text in the last parentheses of the name ("Sodium (Na)" gives "Na").</summary>
        public string _code = string.Empty;
        public bool _showChecked = false;
        private string _type = string.Empty;
        private bool _settingCheck = false;
        private CheckBox chkSelect;
        private Label lblName;
        private Label lblRaw;
        private Label lblAdjFeed;
        private Label lblPermeate;

        public ucTankInfoRow()
        {
            InitializeComponent();
        }

        internal void setString(string name, double rawWater, double adjFeedWater, double permeate, string type)
        {
            int open = name.LastIndexOf('(');
            _code = open >= 0 ? name.Substring(open + 1).Replace(")", string.Empty).Trim() : name;
            _type = type;
            lblName.Text = name;
            lblRaw.Text = Math.Round(rawWater, 3).ToString();
            lblAdjFeed.Text = Math.Round(adjFeedWater, 3).ToString();
            lblPermeate.Text = Math.Round(permeate, 3).ToString();
        }

        internal void setChecked(bool value)
        {
            _settingCheck = true;
            chkSelect.Checked = value;
            _showChecked = value;
            _settingCheck = false;
        }

        internal void clearChecked()
        {
            setChecked(false);
        }

        internal void checkboxEnabled(bool value)
        {
            chkSelect.Enabled = value;
        }

        /// <summary>The CO2 row is a gas, not an ion; its name is shown in italics.</summary>
        internal void SetTypeCO2()
        {
            lblName.Font = new Font(lblName.Font, FontStyle.Italic);
        }

        private void chkSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (_settingCheck) return;
            _showChecked = chkSelect.Checked;
            onCheckedChanged?.Invoke(this, chkSelect.Checked, _code);
        }

        private Label addCell(string name, int width, ContentAlignment align)
        {
            Label l = new Label { Name = name, Dock = DockStyle.Left, Width = width, TextAlign = align };
            this.Controls.Add(l);
            l.BringToFront();
            return l;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.chkSelect = new CheckBox { Name = "chkSelect", Dock = DockStyle.Left, Width = 20 };
            this.chkSelect.CheckedChanged += new EventHandler(this.chkSelect_CheckedChanged);
            this.Controls.Add(this.chkSelect);
            this.lblName = addCell("lblName", 175, ContentAlignment.MiddleLeft);
            this.lblRaw = addCell("lblRaw", 100, ContentAlignment.MiddleRight);
            this.lblAdjFeed = addCell("lblAdjFeed", 122, ContentAlignment.MiddleRight);
            this.lblPermeate = addCell("lblPermeate", 125, ContentAlignment.MiddleRight);
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "ucTankInfoRow";
            this.Size = new Size(610, 23);
            this.ResumeLayout(false);
        }
    }
}
