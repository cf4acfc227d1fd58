using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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

    /// <summary>
    /// The highest feed temperature of the design, in the project's unit: the temperature box's
    /// button (which the left panel keeps hidden) and the Compaction window's button open it.
    /// </summary>
    public class frmMaxTempConfig : frmFieldDialog
    {
        protected override void addFields()
        {
            CDesignCondition dc = EditedProject.DesignCondition;
            bool f = EditedProject.nowUnit.temperature == TempType.F;
            addNumber("MaxTemp", "Maximum temperature (" + (f ? "°F" : "°C") + ")", f ? Q_Conversion.CtoF(dc.maxTemperature) : dc.maxTemperature,
                v => dc.maxTemperature = f ? Q_Conversion.FtoC(v) : v);
        }
    }

    /// <summary>
    /// Compaction (Design Tools): per pass of the last run, the feed pressure the pass needs once
    /// its membranes compact (Q_Functions.CompactionCalculator, pressures in bar), from its first
    /// stage and, where there is one, its second: elements per vessel, NDP of the feed and tail
    /// element, vessel pressure drop, permeate back pressure. With the correction ticked it is
    /// evaluated at the maximum temperature of frmMaxTempConfig (its button opens that window)
    /// instead of the design temperature.
    /// </summary>
    public class frmCompactionCalculation : frmPlainDialog
    {
        internal CheckBox chkCorrection = new CheckBox { Dock = DockStyle.Top, Height = 30 };
        internal Label lblResult = new Label { Dock = DockStyle.Fill };
        internal Button btnMaxTemp = new Button { Dock = DockStyle.Bottom, Height = 32, Text = "Maximum temperature..." };
        private Button btnClose = new Button { Dock = DockStyle.Bottom, Height = 32, Text = "Close" };

        public frmCompactionCalculation()
        {
            this.Controls.Clear();
            this.Size = new Size(560, 240);
            chkCorrection.CheckedChanged += (s, e) => showResult();
            btnMaxTemp.Click += (s, e) => { _parent.showMaxtempwindow(); showResult(); };
            btnClose.Click += (s, e) => Close();
            this.Controls.Add(lblResult);
            this.Controls.Add(chkCorrection);
            this.Controls.Add(btnMaxTemp);
            this.Controls.Add(btnClose);
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            if (this.Visible) showResult();
            base.OnVisibleChanged(e);
        }

        static double bar(double psi) { return Q_Conversion.pressureChangeForPrint(psi, PressureType.bar); }

        internal void showResult()
        {
            Project p = _parent._Project;
            CDesignCondition dc = p.DesignCondition;
            PressureType u = p.nowUnit.Pressure;
            chkCorrection.Text = "Correct to the maximum temperature (" + (p.nowUnit.temperature == TempType.F ? Q_Conversion.CtoF(dc.maxTemperature) + " °F)" : dc.maxTemperature + " °C)");
            var lines = new List<string>();
            for (int pi = 0; pi < p.passExportList.Count; pi++)
            {
                List<StageTable> st = p.passExportList[pi].stageTableList;
                if (st.Count == 0) continue;
                StageTable s1 = st[0], s2 = st[st.Count > 1 ? 1 : 0];
                double result = Q_Functions.CompactionCalculator(dc.temperature, chkCorrection.Checked, dc.maxTemperature, bar(s1.ROFeedPressure_psi), s1.numberOfElements,
                    bar(s1.NetDrivingPressureList[0]), bar(s1.NetDrivingPressureList.Last()), bar(s1.VesselPressureDrop_psi), bar(s1.PermeateBackPressure_psi),
                    p.passList[pi].StageList[0].ElementList.Any(x => x.ProductName.Contains("UHP")), st.Count > 1, s2.numberOfElements,
                    bar(s2.NetDrivingPressureList[0]), bar(s2.NetDrivingPressureList.Last()), bar(s2.VesselPressureDrop_psi));
                lines.Add(string.Format("Pass {0}: feed pressure {1:0.##} {3}, with compaction {2:0.##} {3}", pi + 1,
                    Q_Conversion.pressureChangeForPrint(s1.ROFeedPressure_psi, u), Q_Conversion.pressureChangeForPrint(Q_Conversion.pressureChangeForSave(result, PressureType.bar), u), u));
            }
            lblResult.Text = lines.Count == 0 ? "Run the design first: the compaction is computed from its last run." : string.Join(System.Environment.NewLine, lines);
        }
    }

    public class frmCoefficients : frmPlainDialog { }
}
