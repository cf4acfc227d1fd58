using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Batch calculation: the normal case (one input from start to end by a step) or the
    /// specific cases (explicit rows) run one after another through the design calculation, on a
    /// copy of the project, one result row each.
    /// </summary>
    public class frmBatchCalculation : Form
    {
        ucProjectBox _parent;
        frmMain _languageParent;
        readonly ucBatchCalculation_NormalCase ucNormalCase = new ucBatchCalculation_NormalCase();
        readonly ucBatchCalculation_SpecificCase ucSpecificCase = new ucBatchCalculation_SpecificCase();
        readonly RadioButton rdoNormal = new RadioButton { Name = "rdoNormal", Text = "Normal Case", Checked = true, AutoSize = true };
        readonly RadioButton rdoSpecific = new RadioButton { Name = "rdoSpecific", Text = "Specific Case", AutoSize = true };
        readonly Button btnCalculate = new Button { Name = "btnCalculate", Text = "Calculate", AutoSize = true };
        readonly Button btnClose = new Button { Name = "btnClose", Text = "Close", AutoSize = true };
        readonly DataGridView gridResult = new DataGridView
        {
            Name = "gridResult", Dock = DockStyle.Bottom, Height = 220, ReadOnly = true,
            AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
        };
        readonly Panel panelCase = new Panel { Dock = DockStyle.Fill, AutoScroll = true };

        public frmBatchCalculation()
        {
            Text = "Batch Calculation";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(1160, 860);
            ShowInTaskbar = false;
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            top.Controls.AddRange(new Control[] { rdoNormal, rdoSpecific, btnCalculate, btnClose });
            ucNormalCase.Dock = DockStyle.Fill;
            ucSpecificCase.Dock = DockStyle.Fill;
            ucSpecificCase.Visible = false;
            panelCase.Controls.Add(ucNormalCase);
            panelCase.Controls.Add(ucSpecificCase);
            Controls.Add(panelCase);
            Controls.Add(gridResult);
            Controls.Add(top);
            foreach (string c in new[] { "Case", "Temperature (℃)", "pH", "Membrane age (y)", "Flow", "Feed pressure (psi)", "Recovery (%)", "Permeate TDS (mg/L)", "Specific energy (kWh/m³)", "Message" })
                gridResult.Columns.Add(c, c);
            rdoNormal.CheckedChanged += (s, e) => { ucNormalCase.Visible = rdoNormal.Checked; ucSpecificCase.Visible = !rdoNormal.Checked; };
            btnCalculate.Click += btnCalculate_Click;
            btnClose.Click += (s, e) => Close();
        }

        internal void setParent(ucProjectBox p)
        {
            _parent = p;
        }

        internal void setLanguageParent(frmMain p)
        {
            _languageParent = p;
        }

        internal void updateProjectInfo()
        {
            if (_parent == null) return;
            ucNormalCase.setProject(ref _parent._Project);
            ucSpecificCase.setProject(ref _parent._Project);
            gridResult.Rows.Clear();
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            Project project = _parent._Project;
            List<BatckCalculationOneRow> rows;
            try
            {
                if (rdoNormal.Checked)
                {
                    rows = ucNormalCase.getRows();
                }
                else
                {
                    // The specific rows come in the units shown; the calculation takes stored units.
                    ucSpecificCase.saveProject();
                    rows = ucSpecificCase.getRows();
                    for (int i = 0; i < rows.Count; i++)
                    {
                        BatckCalculationOneRow r = rows[i];
                        if (project.nowUnit.temperature != TempType.C) r.FeedTemperature = Q_Conversion.FtoC(r.FeedTemperature);
                        r.FlowParameter_1stPass = Q_Conversion.flowChangeForSave(r.FlowParameter_1stPass, project.nowUnit.Flow);
                        r.FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(r.FlowParameter_2ndPass, project.nowUnit.Flow);
                        r.FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(r.FlowParameter_3rdPass, project.nowUnit.Flow);
                        rows[i] = r;
                    }
                }
            }
            catch (FormatException ex)
            {
                MessageBox.Show(ex.Message, Text);
                return;
            }

            gridResult.Rows.Clear();
            Cursor = Cursors.WaitCursor;
            for (int i = 0; i < rows.Count; i++)
            {
                BatckCalculationOneRow row = rows[i];
                Project copy = ucProjectBox.DeepCopy(project);
                copy.DesignCondition.temperature = row.FeedTemperature;
                copy.DesignCondition.ph = row.FeedpH;
                double[] ages = { row.MembraneAge_1stPass, row.MembraneAge_2ndPass, row.MembraneAge_3rdPass };
                double[] flows = { row.FlowParameter_1stPass, row.FlowParameter_2ndPass, row.FlowParameter_3rdPass };
                for (int pi = 0; pi < copy.passList.Count && pi < 3; pi++)
                {
                    copy.passList[pi].MembraneAge = ages[pi];
                    if (flows[pi] > 0) copy.passList[pi].PermeateFlow = flows[pi];
                }
                string error;
                try
                {
                    // A specific case left unfilled keeps 0 °C and pH 0: it is refused as the run
                    // refuses incomplete inputs.
                    error = rdoSpecific.Checked && (row.FeedTemperature <= 0 || row.FeedpH <= 0)
                        ? string.Format("Case {0}: enter the feed temperature and pH.", i + 1)
                        : _parent.calculateProject(copy);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
                double flowShown = Q_Conversion.flowChangeForPrint(copy.passList[0].PermeateFlow, copy.nowUnit.Flow);
                if (error == null)
                {
                    ProjectExportData last = copy.passExportList[LastPass(copy)];
                    ProjectExportData first = copy.passExportList[0];
                    gridResult.Rows.Add(i + 1, row.FeedTemperature, row.FeedpH, row.MembraneAge_1stPass, Math.Round(flowShown, 2),
                        Math.Round(first.FeedPressure_psi, 1), Math.Round(first.Recovery, 1), Math.Round(last.PermeateTDS_ppm, 2),
                        Math.Round(first.SpecificEnergy_kwh, 3), string.Empty);
                }
                else
                {
                    gridResult.Rows.Add(i + 1, row.FeedTemperature, row.FeedpH, row.MembraneAge_1stPass, Math.Round(flowShown, 2),
                        null, null, null, null, error);
                }
                Application.DoEvents();
            }
            Cursor = Cursors.Default;
        }

        static int LastPass(Project p)
        {
            int last = 0;
            while (last + 1 < p.passList.Count && p.passList[last + 1].usePass) last++;
            return last;
        }
    }
}
