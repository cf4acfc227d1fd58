using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Design export: writes the project's report (summary and details) to an Excel workbook, or
    /// the detailed report as a PDF into the same folder.
    /// </summary>
    public class frmExcelExport : Form
    {
        internal Project _project;
        internal TextBox txtPath = new TextBox();
        private Button btnBrowse = new Button();
        private Button btnExcel = new Button();
        private Button btnPdf = new Button();
        internal Label lblResult = new Label();

        public frmExcelExport()
        {
            this.Text = "Design Export";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(520, 130);
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.ShowInTaskbar = false;

            txtPath.SetBounds(12, 14, 400, 24);
            btnBrowse.SetBounds(420, 12, 88, 26);
            btnBrowse.Text = "Browse...";
            btnBrowse.Click += btnBrowse_Click;
            btnExcel.SetBounds(12, 50, 160, 30);
            btnExcel.Text = "Save Excel";
            btnExcel.Click += btnExcel_Click;
            btnPdf.SetBounds(180, 50, 160, 30);
            btnPdf.Text = "Detailed report (PDF)";
            btnPdf.Click += btnPdf_Click;
            lblResult.SetBounds(12, 90, 496, 30);
            this.Controls.AddRange(new Control[] { txtPath, btnBrowse, btnExcel, btnPdf, lblResult });
        }

        internal void setProjectData(Project project)
        {
            _project = project;
            string name = string.IsNullOrEmpty(project.ProjectName) ? project.fileName : project.ProjectName;
            txtPath.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), name + ".xlsx");
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog d = new SaveFileDialog { Filter = "Excel workbook (*.xlsx)|*.xlsx", FileName = Path.GetFileName(txtPath.Text) })
            {
                if (d.ShowDialog(this) == DialogResult.OK)
                    txtPath.Text = d.FileName;
            }
        }

        internal void btnExcel_Click(object sender, EventArgs e)
        {
            new ReportExcelSave().exportDesignToExcel(_project, txtPath.Text);
            lblResult.Text = "Saved " + txtPath.Text;
        }

        internal void btnPdf_Click(object sender, EventArgs e)
        {
            string folder = Path.GetDirectoryName(txtPath.Text);
            new ReportExcelSave().exportSummaryDetailReportToPDF(_project, folder);
            lblResult.Text = "Saved the detailed report in " + folder;
        }
    }
}
