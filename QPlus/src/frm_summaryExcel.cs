using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QPlus
{
    /// <summary>
    /// Summary export: runs the design with the summary inputs of the left box, then writes the
    /// summary workbook into the chosen folder and, when ticked, the detailed PDF report beside it.
    /// </summary>
    public class frm_summaryExcel : Form
    {
        private ucProjectBox _parent;
        internal TextBox txtFolder = new TextBox();
        private Button btnBrowse = new Button();
        internal CheckBox chkDetailed = new CheckBox();
        private Button btnExport = new Button();
        internal Label lblResult = new Label();

        public frm_summaryExcel()
        {
            this.Text = "Summary Excel";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(520, 130);
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.ShowInTaskbar = false;

            txtFolder.SetBounds(12, 14, 400, 24);
            txtFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            btnBrowse.SetBounds(420, 12, 88, 26);
            btnBrowse.Text = "Browse...";
            btnBrowse.Click += btnBrowse_Click;
            chkDetailed.SetBounds(12, 52, 220, 26);
            chkDetailed.Text = "Detailed report (PDF)";
            btnExport.SetBounds(348, 50, 160, 30);
            btnExport.Text = "Export";
            btnExport.Click += btnExport_Click;
            lblResult.SetBounds(12, 90, 496, 30);
            this.Controls.AddRange(new Control[] { txtFolder, btnBrowse, chkDetailed, btnExport, lblResult });
        }

        internal void setParent(ucProjectBox parent)
        {
            _parent = parent;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog d = new FolderBrowserDialog { SelectedPath = txtFolder.Text })
            {
                if (d.ShowDialog(this) == DialogResult.OK)
                    txtFolder.Text = d.SelectedPath;
            }
        }

        internal void btnExport_Click(object sender, EventArgs e)
        {
            _parent.StartCalculationFromSummaryExcelForm();
            string file = new ReportExcelSave().exportSummaryToExcel(_parent._Project, txtFolder.Text);
            if (chkDetailed.Checked)
                _parent.startDetailedReport(txtFolder.Text);
            lblResult.Text = "Saved " + Path.GetFileName(file) + (chkDetailed.Checked ? " and the PDF report" : string.Empty);
        }
    }
}
