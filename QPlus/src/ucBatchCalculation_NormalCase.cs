/*
 * Edits a project's batch-calculation sweep: start, end and increment values for feed temperature,
 * feed pH, membrane age per pass and flow parameter per pass, plus first-pass-brine values.
 * setProject must run before setLanguage, saveProject or getRows, since they all read _project,
 * which stays null until then. setProject copies stored values into the boxes, using CtoF when the
 * project shows Fahrenheit and flowChangeForPrint for flows, then selects the radio for
 * nomalCaseType. saveProject parses the boxes back, undoes those conversions and stores the
 * checked radio. getRows saves first and expands the chosen input into one row per step. The
 * enable_* methods, reached from radios, labels and setProject, leave only the chosen input's
 * boxes editable and record the choice in _nowRadio for enable_Feed's fallback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QPlusLib;
namespace QPlus
{
    public partial class ucBatchCalculation_NormalCase : UserControl
    {

        /// <summary>
        /// Project being edited; null until setProject assigns it. saveProject and the enable_*
        /// methods write into its batchCalculation.
        /// </summary>
        Project _project;
       /// <summary>
       /// Name of the case last applied by an enable_* method: "temp", "ph", "ma" or "feed".
       /// enable_Feed reads it to fall back when flow input is refused. It starts as "temp" to
       /// match radioTemp, which the designer checks.
       /// </summary>
       string _nowRadio = "temp";
        public ucBatchCalculation_NormalCase()
        {
            // Creates and places the designer controls; every other member uses them, so this must
            // stay first.
            InitializeComponent();
        }

        /// <summary>
        /// Translates the row and column labels from node, then appends the temperature unit to the
        /// feed-temperature label. It reads _project.nowUnit, so setProject must have run first.
        /// The brine labels and the hidden unit labels keep their designer text.
        /// </summary>
        internal void setLanguage(ref System.Xml.XmlNode node)
        {
            LanguageSupporter.changeText(L15_startpoint, node, "BatchCalculation_Normal_StartPoint");
            LanguageSupporter.changeText(L16_endpoint, node, "BatchCalculation_Normal_EndPoint");
            LanguageSupporter.changeText(L17_increment , node, "BatchCalculation_Normal_Increment");
            LanguageSupporter.changeText(L02_feedtemperature , node, "BatchCalculation_Normal_FeedTemperature");
            LanguageSupporter.changeText(L03_feedph , node, "BatchCalculation_Normal_FeedpH");
            LanguageSupporter.changeText(L05_membraneage , node, "BatchCalculation_Normal_MembraneAge");
            LanguageSupporter.changeText(L07_1stpass , node, "BatchCalculation_Normal_MembraneAge1st");
            LanguageSupporter.changeText(L08_2ndpass , node, "BatchCalculation_Normal_MembraneAge2nd");
            LanguageSupporter.changeText(L09_3rdpass , node, "BatchCalculation_Normal_MembraneAge3rd");
            LanguageSupporter.changeText(L06_flowparameter , node, "BatchCalculation_Normal_Flowparameter");
            LanguageSupporter.changeText(L11_1stpass , node, "BatchCalculation_Normal_Flowparameter1st");
            LanguageSupporter.changeText(L12_2ndpass , node, "BatchCalculation_Normal_Flowparameter2nd");
            LanguageSupporter.changeText(L13_3rdpass , node, "BatchCalculation_Normal_Flowparameter3rd");

            // Every colon is removed before the unit and a single colon is added back, so a
            // translated "Feed Temperature :" becomes "Feed Temperature (℃):".
            if (_project.nowUnit.temperature == TempType.C)
            {
                L02_feedtemperature.Text = L02_feedtemperature.Text.Replace(":", "") + "(℃):";//"Feed Temperature(℃):";
            }
            else
            {
                L02_feedtemperature.Text = L02_feedtemperature.Text.Replace(":", "") + "(℉):";//"Feed Temperature(℉):";
            }



        }

        /// <summary>
        /// Binds the control to project and fills every box from batchCalculation. Temperatures are
        /// kept in Celsius and flows in the stored unit; both are converted for display here and
        /// converted back in saveProject, so the two methods must stay in step.
        /// </summary>
        internal void setProject(ref Project project)
        {
            _project = project;

            if (_project.nowUnit.temperature == TempType.C)
            {
                txtTemp1.EditValue = _project.batchCalculation.StartPoint.FeedTemperature;
                txtTemp2.EditValue = _project.batchCalculation.EndPoint.FeedTemperature;
                 // Any earlier (℃): suffix is stripped first so repeated calls do not stack units:
                 // "Feed Temperature(℃):" loses the suffix, then any remaining colon, and gets
                 // "(℃):" back.
                 L02_feedtemperature.Text = L02_feedtemperature.Text.Replace("(℃):", "").Replace(":", "") + "(℃):";//"Feed Temperature(℃):";
               
            }
            else
            {
                // In Fahrenheit mode the stored Celsius start and end points pass through CtoF for
                // display.
                txtTemp1.EditValue = Q_Conversion.CtoF(_project.batchCalculation.StartPoint.FeedTemperature);
                txtTemp2.EditValue = Q_Conversion.CtoF(_project.batchCalculation.EndPoint.FeedTemperature);
                L02_feedtemperature.Text = L02_feedtemperature.Text.Replace("(℉):", "").Replace(":", "") + "(℉):";//"Feed Temperature(℉):";

                
            }
            // The temperature increment goes into its box as stored, with no CtoF, and saveProject
            // stores it back unconverted.
            txtTemp3.EditValue = _project.batchCalculation.Increment.FeedTemperature;



            // pH and membrane ages have no unit and go into the boxes as stored.
            txtpH1.EditValue = _project.batchCalculation.StartPoint.FeedpH;
                txtMb1_1.EditValue = _project.batchCalculation.StartPoint.MembraneAge_1stPass;
    txtMb1_2.EditValue = _project.batchCalculation.StartPoint.MembraneAge_2ndPass;
    txtMb1_3.EditValue = _project.batchCalculation.StartPoint.MembraneAge_3rdPass;
    txtMbBrine1.EditValue = _project.batchCalculation.StartPoint.MembraneAge_1stPassBrine;
    // Setting txtFP1_1 can raise txtFP1_1_EditValueChanged, which writes computed values into
    // txtFP1_2 and txtFP1_3. The next two lines then put the stored values back, so they must stay
    // after this one.
    txtFP1_1.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.StartPoint.FlowParameter_1stPass, _project.nowUnit.Flow, false);
    txtFP1_2.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.StartPoint.FlowParameter_2ndPass, _project.nowUnit.Flow, false);
    txtFP1_3.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.StartPoint.FlowParameter_3rdPass, _project.nowUnit.Flow, false);
    txtFPBrine1.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.StartPoint.FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);

                //endpoint

                txtpH2.EditValue = _project.batchCalculation.EndPoint.FeedpH.ToString();
                // End-point column, filled the same way as the start-point column.
                txtMb2_1.EditValue = _project.batchCalculation.EndPoint.MembraneAge_1stPass ;
                txtMb2_2.EditValue = _project.batchCalculation.EndPoint.MembraneAge_2ndPass ;
                txtMb2_3.EditValue = _project.batchCalculation.EndPoint.MembraneAge_3rdPass ;
    txtMbBrine2.EditValue = _project.batchCalculation.EndPoint.MembraneAge_1stPassBrine;
    txtFP2_1.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.EndPoint.FlowParameter_1stPass, _project.nowUnit.Flow, false) ;
                txtFP2_2.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.EndPoint.FlowParameter_2ndPass, _project.nowUnit.Flow, false);
                txtFP2_3.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.EndPoint.FlowParameter_3rdPass, _project.nowUnit.Flow, false);
    txtFPBrine2.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.EndPoint.FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);


                //inc
    txtpH3.EditValue = _project.batchCalculation.Increment.FeedpH;
                // Increment column; flow increments also go through flowChangeForPrint.
                txtMb3_1.EditValue = _project.batchCalculation.Increment.MembraneAge_1stPass ;
                txtMb3_2.EditValue = _project.batchCalculation.Increment.MembraneAge_2ndPass ;
                txtMb3_3.EditValue = _project.batchCalculation.Increment.MembraneAge_3rdPass ;
    txtMbBrine3.EditValue = _project.batchCalculation.Increment.MembraneAge_1stPassBrine;
    txtFP3_1.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.Increment.FlowParameter_1stPass, _project.nowUnit.Flow, false);
                txtFP3_2.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.Increment.FlowParameter_2ndPass, _project.nowUnit.Flow, false);
                txtFP3_3.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.Increment.FlowParameter_3rdPass, _project.nowUnit.Flow, false);
    txtFPBrine3.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.Increment.FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);


    // Setting Checked from code raises no Click, so each case calls its enable method itself. With
    // a Feed case and usePermeate off, enable_Feed switches back to the case in _nowRadio, which
    // is "temp" on a fresh control. A value matching no case leaves whichever radio was checked
    // and the boxes as they were.
    switch (_project.batchCalculation.nomalCaseType)
    {
        case NomalCaseType.Temp:
            radioTemp.Checked = true;
            enableTemp();
            break;
        case NomalCaseType.pH:
            radiopH.Checked = true;
            enable_pH();
            break;
        case NomalCaseType.MembraneAge:
            radioMA.Checked = true;
            enable_MembraneAge();
            break;
        case NomalCaseType.Feed:
            radioFP.Checked = true;
            enable_Feed();
            break;

    }

        }


        /// <summary>
        /// Writes every box back into batchCalculation, undoing setProject's display conversions,
        /// then records the checked case. Each box goes through double.Parse on its text, so an
        /// empty or non-numeric entry throws, leaving the fields before it already written and the
        /// rest unchanged.
        /// </summary>
        internal void saveProject()
        {
            // Fahrenheit entries are turned back into Celsius with FtoC, the inverse of
            // setProject's CtoF.
            if (_project.nowUnit.temperature == TempType.C)
            {
                _project.batchCalculation.StartPoint.FeedTemperature = double.Parse(txtTemp1.EditValue.ToString());
            }
            else
            {
                _project.batchCalculation.StartPoint.FeedTemperature = Q_Conversion.FtoC(double.Parse(txtTemp1.EditValue.ToString()));
            }
            



            _project.batchCalculation.StartPoint.FeedpH = double.Parse(txtpH1.EditValue.ToString());
            _project.batchCalculation.StartPoint.MembraneAge_1stPass = double.Parse(txtMb1_1.EditValue.ToString());
            _project.batchCalculation.StartPoint.MembraneAge_2ndPass = double.Parse(txtMb1_2.EditValue.ToString());
            _project.batchCalculation.StartPoint.MembraneAge_3rdPass = double.Parse(txtMb1_3.EditValue.ToString());
            _project.batchCalculation.StartPoint.MembraneAge_1stPassBrine = double.Parse(txtMbBrine1.EditValue.ToString());

            // flowChangeForSave converts the displayed flow back to the stored unit for the
            // project's current flow unit.
            _project.batchCalculation.StartPoint.FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txtFP1_1.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.StartPoint.FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txtFP1_2.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.StartPoint.FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txtFP1_3.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.StartPoint.FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txtFPBrine1.EditValue.ToString()), _project.nowUnit.Flow);

            if (_project.nowUnit.temperature == TempType.C)
            {
                _project.batchCalculation.EndPoint.FeedTemperature = double.Parse(txtTemp2.EditValue.ToString());
            }
            else
            {
                _project.batchCalculation.EndPoint.FeedTemperature = Q_Conversion.FtoC(double.Parse(txtTemp2.EditValue.ToString()));
            }
            _project.batchCalculation.EndPoint.FeedpH = double.Parse(txtpH2.EditValue.ToString());
            _project.batchCalculation.EndPoint.MembraneAge_1stPass = double.Parse(txtMb2_1.EditValue.ToString());
            _project.batchCalculation.EndPoint.MembraneAge_2ndPass = double.Parse(txtMb2_2.EditValue.ToString());
            _project.batchCalculation.EndPoint.MembraneAge_3rdPass = double.Parse(txtMb2_3.EditValue.ToString());
            _project.batchCalculation.EndPoint.MembraneAge_1stPassBrine = double.Parse(txtMbBrine2.EditValue.ToString());

            _project.batchCalculation.EndPoint.FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txtFP2_1.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.EndPoint.FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txtFP2_2.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.EndPoint.FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txtFP2_3.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.EndPoint.FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txtFPBrine2.EditValue.ToString()), _project.nowUnit.Flow);


                // The temperature increment is stored as entered, in either unit.
                _project.batchCalculation.Increment.FeedTemperature = double.Parse(txtTemp3.EditValue.ToString());
                _project.batchCalculation.Increment.FeedpH = double.Parse(txtpH3.EditValue.ToString());
                _project.batchCalculation.Increment.MembraneAge_1stPass = double.Parse(txtMb3_1.EditValue.ToString());
                _project.batchCalculation.Increment.MembraneAge_2ndPass = double.Parse(txtMb3_2.EditValue.ToString());
                _project.batchCalculation.Increment.MembraneAge_3rdPass = double.Parse(txtMb3_3.EditValue.ToString());
    _project.batchCalculation.Increment.MembraneAge_1stPassBrine  = double.Parse(txtMbBrine3.EditValue.ToString());
    _project.batchCalculation.Increment.FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txtFP3_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.batchCalculation.Increment.FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txtFP3_2.EditValue.ToString()), _project.nowUnit.Flow);
                _project.batchCalculation.Increment.FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txtFP3_3.EditValue.ToString()), _project.nowUnit.Flow);
    _project.batchCalculation.Increment.FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txtFPBrine3.EditValue.ToString()), _project.nowUnit.Flow);

    // All four radios share this control as parent, so at most one is checked. If none is,
    // nomalCaseType keeps its previous value.
    if (radioTemp.Checked) { _project.batchCalculation.nomalCaseType = NomalCaseType.Temp; }
    if (radiopH.Checked) { _project.batchCalculation.nomalCaseType = NomalCaseType.pH; }
    if (radioMA.Checked) { _project.batchCalculation.nomalCaseType = NomalCaseType.MembraneAge; }
    if (radioFP.Checked) { _project.batchCalculation.nomalCaseType = NomalCaseType.Feed; }
}

        private void textEdit22_MouseUp(object sender, MouseEventArgs e)
        {
        }



        /// <summary>
        /// Rows come only from the selected case; brine values are never stepped. Because it calls
        /// saveProject, a bad entry throws here too.
        /// </summary>
        internal List<BatckCalculationOneRow> getRows()
        {
            // One row per step of the chosen input, from start to end by the increment (stored
            // units); the other inputs keep the project's design values.
            List<BatckCalculationOneRow> rows = new List<BatckCalculationOneRow>();
            // Committing the boxes first means the rows reflect what is on screen, and the project
            // is updated as a side effect.
            saveProject();
            CBatchCalculation b = _project.batchCalculation;
            // values[k] reads the k-th input of the chosen case from a point, and set[k] writes it
            // into the one-element row array; pairing them lets one loop handle either one input
            // or three.
            Func<BatckCalculationOneRow, double>[] values;
            Action<BatckCalculationOneRow[], double>[] set;
            switch (b.nomalCaseType)
            {
                case NomalCaseType.Temp:
                    values = new Func<BatckCalculationOneRow, double>[] { r => r.FeedTemperature };
                    set = new Action<BatckCalculationOneRow[], double>[] { (r, v) => r[0].FeedTemperature = v };
                    break;
                case NomalCaseType.pH:
                    values = new Func<BatckCalculationOneRow, double>[] { r => r.FeedpH };
                    set = new Action<BatckCalculationOneRow[], double>[] { (r, v) => r[0].FeedpH = v };
                    break;
                case NomalCaseType.MembraneAge:
                    values = new Func<BatckCalculationOneRow, double>[] { r => r.MembraneAge_1stPass, r => r.MembraneAge_2ndPass, r => r.MembraneAge_3rdPass };
                    set = new Action<BatckCalculationOneRow[], double>[] { (r, v) => r[0].MembraneAge_1stPass = v, (r, v) => r[0].MembraneAge_2ndPass = v, (r, v) => r[0].MembraneAge_3rdPass = v };
                    break;
                // Feed, and any case value not listed, steps the three pass flows.
                default:
                    values = new Func<BatckCalculationOneRow, double>[] { r => r.FlowParameter_1stPass, r => r.FlowParameter_2ndPass, r => r.FlowParameter_3rdPass };
                    set = new Action<BatckCalculationOneRow[], double>[] { (r, v) => r[0].FlowParameter_1stPass = v, (r, v) => r[0].FlowParameter_2ndPass = v, (r, v) => r[0].FlowParameter_3rdPass = v };
                    break;
            }
            // The first input of the group with a step decides the number of rows.
            int lead = Array.FindIndex(values, v => v(b.Increment) != 0);
            // With every increment in the group zero there is nothing to step, and returning here
            // also avoids dividing by zero.
            if (lead < 0) return rows;
            // Rows = floor((end − start) / increment + 1e-9) + 1. Start 20, end 25, step 2.5 gives
            // floor(2) + 1 = 3 rows: 20, 22.5, 25. The 1e-9 keeps a quotient such as
            // 1.9999999999999998, from start 0.1, end 0.3, step 0.1, from dropping the last row.
            // An end below the start with a positive step gives a count of zero or less, so no
            // rows.
            int count = (int)Math.Floor((values[lead](b.EndPoint) - values[lead](b.StartPoint)) / values[lead](b.Increment) + 1e-9) + 1;
            for (int i = 0; i < count; i++)
            {
                // Each row starts from the design values: design temperature and pH, and membrane
                // age and permeate flow of passList[0] to [2], so passList must hold at least
                // three entries even when a pass is unused.
                BatckCalculationOneRow[] row = { new BatckCalculationOneRow
                {
                    FeedTemperature = _project.DesignCondition.temperature, FeedpH = _project.DesignCondition.ph,
                    MembraneAge_1stPass = _project.passList[0].MembraneAge, MembraneAge_2ndPass = _project.passList[1].MembraneAge,
                    MembraneAge_3rdPass = _project.passList[2].MembraneAge, FlowParameter_1stPass = _project.passList[0].PermeateFlow,
                    FlowParameter_2ndPass = _project.passList[1].PermeateFlow, FlowParameter_3rdPass = _project.passList[2].PermeateFlow,
                } };
                // Only the lead input fixes the count; every input of the group steps from its own
                // start by its own increment. With 1st-pass age start 0 step 1 and 2nd-pass start
                // 3 step 0.5, row i = 2 holds 2 and 4. An input with zero step keeps its start
                // value, not the design value.
                for (int k = 0; k < values.Length; k++)
                    set[k](row, values[k](b.StartPoint) + i * values[k](b.Increment));
                // The array only gives the set actions one signature; the row itself is what is
                // returned.
                rows.Add(row[0]);
            }
            return rows;
        }

        private void txtTemp1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Makes the temperature column the only editable input among temperature, pH, membrane age
        /// and flow; the brine boxes are not touched. A start of exactly 0 is first replaced in the
        /// project by the design temperature, then shown in the display unit.
        /// </summary>
        private void enableTemp()
        {
            txtTemp1.Enabled = true;
            txtTemp2.Enabled = true;
            txtTemp3.Enabled = true;

            txtpH1.Enabled = false;
            txtpH2.Enabled = false;
            txtpH3.Enabled = false;




            txtMb1_1.Enabled = false;
            txtMb1_2.Enabled = false;
            txtMb1_3.Enabled = false;

            txtMb2_1.Enabled = false;
            txtMb2_2.Enabled = false;
            txtMb2_3.Enabled = false;

            txtMb3_1.Enabled = false;
            txtMb3_2.Enabled = false;
            txtMb3_3.Enabled = false;


            txtFP1_1.Enabled = false;
            txtFP1_2.Enabled = false;
            txtFP1_3.Enabled = false;

            txtFP2_1.Enabled = false;
            txtFP2_2.Enabled = false;
            txtFP2_3.Enabled = false;

            txtFP3_1.Enabled = false;
            txtFP3_2.Enabled = false;
            txtFP3_3.Enabled = false;

            if (_project.batchCalculation.StartPoint.FeedTemperature == 0)
            {
                _project.batchCalculation.StartPoint.FeedTemperature = _project.DesignCondition.temperature;
            }
            // The box shows the display unit, while the project keeps Celsius.
            if (_project.nowUnit.temperature == TempType.C)
            {
                txtTemp1.EditValue = _project.batchCalculation.StartPoint.FeedTemperature;
            }
            else
            {
                txtTemp1.EditValue = Q_Conversion.CtoF(_project.batchCalculation.StartPoint.FeedTemperature);
            }
            
            txtTemp2.Focus();
            _nowRadio = "temp";
        }

        private void radioTemp_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// An AutoCheck radio is already checked by the click, so each radio Click handler only
        /// applies its case.
        /// </summary>
        private void radioTemp_Click(object sender, EventArgs e)
        {
            enableTemp();
        }

        private void radiopH_Click(object sender, EventArgs e)
        {
            enable_pH();
        }

        /// <summary>
        /// Same pattern as enableTemp for pH, which has no unit conversion; a zero start pH is
        /// replaced by the design pH.
        /// </summary>
        private void enable_pH()
        {
            txtTemp1.Enabled = false;
            txtTemp2.Enabled = false;
            txtTemp3.Enabled = false;

            txtpH1.Enabled = true;
            txtpH2.Enabled = true;
            txtpH3.Enabled = true;



            txtMb1_1.Enabled = false;
            txtMb1_2.Enabled = false;
            txtMb1_3.Enabled = false;

            txtMb2_1.Enabled = false;
            txtMb2_2.Enabled = false;
            txtMb2_3.Enabled = false;

            txtMb3_1.Enabled = false;
            txtMb3_2.Enabled = false;
            txtMb3_3.Enabled = false;




            txtFP1_1.Enabled = false;
            txtFP1_2.Enabled = false;
            txtFP1_3.Enabled = false;

            txtFP2_1.Enabled = false;
            txtFP2_2.Enabled = false;
            txtFP2_3.Enabled = false;

            txtFP3_1.Enabled = false;
            txtFP3_2.Enabled = false;
            txtFP3_3.Enabled = false;

            if (_project.batchCalculation.StartPoint.FeedpH == 0)
            {
                _project.batchCalculation.StartPoint.FeedpH = _project.DesignCondition.ph;
            }
            txtpH1.EditValue = _project.batchCalculation.StartPoint.FeedpH;
            txtpH2.Focus();
            _nowRadio = "ph";
        }

        private void radioMA_Click(object sender, EventArgs e)
        {
            enable_MembraneAge();
        }

        /// <summary>
        /// First-pass age boxes are always enabled; second- and third-pass boxes only when that
        /// pass's usePass is set. Boxes of an unused pass are not disabled here, so they keep the
        /// state the previous case left, which the other enable methods set to disabled.
        /// </summary>
        private void enable_MembraneAge()
        {
            txtTemp1.Enabled = false;
            txtTemp2.Enabled = false;
            txtTemp3.Enabled = false;

            txtpH1.Enabled = false;
            txtpH2.Enabled = false;
            txtpH3.Enabled = false;



            txtMb1_1.Enabled = true;


            txtMb2_1.Enabled = true;

            txtMb3_1.Enabled = true;

            if (_project.passList[1].usePass)
            {
                txtMb1_2.Enabled = true;
                txtMb2_2.Enabled = true;
                txtMb3_2.Enabled = true;
            }
            if (_project.passList[2].usePass)
            {
                txtMb1_3.Enabled = true;

                txtMb2_3.Enabled = true;

                txtMb3_3.Enabled = true;
            }



            txtFP1_1.Enabled = false;
            txtFP1_2.Enabled = false;
            txtFP1_3.Enabled = false;

            txtFP2_1.Enabled = false;
            txtFP2_2.Enabled = false;
            txtFP2_3.Enabled = false;

            txtFP3_1.Enabled = false;
            txtFP3_2.Enabled = false;
            txtFP3_3.Enabled = false;

            // The first-pass start is seeded from passList[0] only when negative, so a stored 0
            // stays; the second and third are seeded when exactly 0, whether or not the pass is
            // used.
            if (_project.batchCalculation.StartPoint.MembraneAge_1stPass < 0)
            {
                _project.batchCalculation.StartPoint.MembraneAge_1stPass = _project.passList[0].MembraneAge;
            }
            if (_project.batchCalculation.StartPoint.MembraneAge_2ndPass == 0)
            {
                _project.batchCalculation.StartPoint.MembraneAge_2ndPass = _project.passList[1].MembraneAge;
            }
            if (_project.batchCalculation.StartPoint.MembraneAge_3rdPass == 0)
            {
                _project.batchCalculation.StartPoint.MembraneAge_3rdPass = _project.passList[2].MembraneAge;
            }

            // Only boxes of passes in use are refreshed; the others keep their current text.
            txtMb1_1.EditValue = _project.batchCalculation.StartPoint.MembraneAge_1stPass;
            if (_project.passList[1].usePass)
            {
                txtMb1_2.EditValue = _project.batchCalculation.StartPoint.MembraneAge_2ndPass;
            }
            if (_project.passList[2].usePass)
            {
                txtMb1_3.EditValue = _project.batchCalculation.StartPoint.MembraneAge_3rdPass;
            }

            txtMb2_1.Focus();
            _nowRadio = "ma";
        }

        private void radioFP_Click(object sender, EventArgs e)
        {
            enable_Feed();
        }

        /// <summary>
        /// Flow can be chosen only when DesignCondition.usePermeate is set. Otherwise the previous
        /// case is re-applied and its radio re-checked, undoing the check a click or label already
        /// made, and a message is shown; _nowRadio is left as it was. If _nowRadio is already
        /// "feed", no case matches and radioFP stays checked.
        /// </summary>
        private void enable_Feed()
        {
            if (_project.DesignCondition.usePermeate == false)
            {
                switch (_nowRadio)
                {
                    case "temp":
                        enableTemp();
                        radioTemp.Checked = true;
                        break;

                    case "ph":
                        enable_pH();
                        radiopH.Checked = true;
                        break;

                    case "ma":
                        enable_MembraneAge();
                        radioMA.Checked = true;
                        break;

                }
                MessageBox.Show("You have to choice Permeate");
                return;
            }

            // Flow accepted: every other input is locked, brine boxes aside.
            txtTemp1.Enabled = false;
            txtTemp2.Enabled = false;
            txtTemp3.Enabled = false;

            txtpH1.Enabled = false;
            txtpH2.Enabled = false;
            txtpH3.Enabled = false;



            txtMb1_1.Enabled = false;

            txtMb2_1.Enabled = false;

            txtMb3_1.Enabled = false;
            txtMb1_2.Enabled = false;

            txtMb2_2.Enabled = false;

            txtMb3_2.Enabled = false;
            txtMb1_3.Enabled = false;

            txtMb2_3.Enabled = false;

            txtMb3_3.Enabled = false;



            // As with membrane age, the first pass is always editable and the second and third
            // only when used; start values are not seeded here.
            txtFP1_1.Enabled = true;

            txtFP2_1.Enabled = true;
            txtFP3_1.Enabled = true;
            if (_project.passList[1].usePass)
            {
                txtFP1_2.Enabled = true;
                
                txtFP2_2.Enabled = true;
                txtFP3_2.Enabled = true;
            }
            if (_project.passList[2].usePass)
            {
                txtFP1_3.Enabled = true;
                txtFP2_3.Enabled = true;
                txtFP3_3.Enabled = true;
            }
            txtFP2_1.Focus();
            _nowRadio = "feed";
        }

        /// <summary>
        /// Clicking a row label acts like clicking its radio button. Checked is set after the
        /// enable call, and setting it from code raises no Click. The flow labels check their radio
        /// first, as a click does, so that enable_Feed can move it back when flow is refused.
        /// </summary>
        private void L02_feedtemperature_Click(object sender, EventArgs e)
        {
            enableTemp();
            radioTemp.Checked = true;
        }

        private void L03_feedph_Click(object sender, EventArgs e)
        {
            enable_pH();
            radiopH.Checked = true;
        }

        private void L05_membraneage_Click(object sender, EventArgs e)
        {
            enable_MembraneAge();
            radioMA.Checked = true;
        }

        private void L06_flowparameter_Click(object sender, EventArgs e)
        {
            radioFP.Checked = true;
            enable_Feed();
        }

        /// <summary>
        /// Each membrane-age pass label selects the whole membrane-age case, not only its pass.
        /// </summary>
        private void L07_1stpass_Click(object sender, EventArgs e)
        {
            enable_MembraneAge();
            radioMA.Checked = true;
        }

        private void L08_2ndpass_Click(object sender, EventArgs e)
        {
            enable_MembraneAge();
            radioMA.Checked = true;
        }

        private void L09_3rdpass_Click(object sender, EventArgs e)
        {
            enable_MembraneAge();
            radioMA.Checked = true;
        }

        /// <summary>
        /// Each flow pass label likewise selects the whole flow case.
        /// </summary>
        private void L11_1stpass_Click(object sender, EventArgs e)
        {
            radioFP.Checked = true;
            enable_Feed();

        }

        private void L12_2ndpass_Click(object sender, EventArgs e)
        {
            radioFP.Checked = true;
            enable_Feed();

        }

        private void L13_3rdpass_Click(object sender, EventArgs e)
        {
            radioFP.Checked = true;
            enable_Feed();

        }

        #region flowpara

        /// <summary>
        /// Recomputes the second- and third-pass start flows while the first-pass start is edited,
        /// chaining Q_Functions.Flowrate through the passes with each pass's recovery from
        /// passList. Values are parsed and written without unit conversion, unlike txtFP1_1_Leave.
        /// A parse or calculation error shows its message; txtFP1_2 may already have been written
        /// by then.
        /// </summary>
        private void txtFP1_1_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                double flow = double.Parse(txtFP1_1.EditValue.ToString());
                double pf = 0;
                double recovery = _project.passList[0].Recovery;
                double cf = 0;

                // Flowrate works through its ref arguments; of this call only flow, as the call
                // leaves it, is passed on.
                Q_Functions.Flowrate(ref flow, ref recovery, ref pf, ref cf);

                double flow2 = 0, pf2 = 0;
                double recovery2 = _project.passList[1].Recovery;
                double cf2 = 0;
                double flow3 = 0, pf3 = 0;
                double recovery3 = _project.passList[2].Recovery;
                double cf3 = 0;

                // The feed flow enters pass 2 as the third argument and its permeate is read back
                // from the first, pf2.
                flow2 = flow;
                Q_Functions.Flowrate(ref pf2, ref recovery2, ref flow2, ref cf2);
                txtFP1_2.EditValue = pf2.ToString();

                // Pass 3 is fed with pass 2's permeate.
                flow3 = pf2;
                Q_Functions.Flowrate(ref pf3, ref recovery3, ref flow3, ref cf3);
                txtFP1_3.EditValue = pf3.ToString();
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.Message);
            }
        }

        private void radioFP_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs the same pass chain on leaving the box, but first converts the entry with
        /// flowChangeForSave, and shows the results with flowChangeForPrint. Only the values whose
        /// DesignCondition flag is set are passed in; the
        /// others stay 0. A bad entry shows its message, as the edit handler above does, and
        /// changes no box.
        /// </summary>
        private void txtFP1_1_Leave(object sender, EventArgs e)
        {
            double flow;
            try
            {
                // The entry is converted to the stored flow unit before Flowrate sees it.
                flow = Q_Conversion.flowChangeForSave(double.Parse(txtFP1_1.EditValue.ToString()), _project.nowUnit.Flow);
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.Message);
                return;
            }
            // Pass 1 starts with recovery, permeate and concentrate at 0; unlike the edit handler,
            // passList[0].Recovery is not used.
            double pf = 0;
            double recovery=0;
            double cf = 0;

            double flow2 = 0, pf2 = 0;
            double recovery2 = 0;
            double cf2 = 0;
            double flow3 = 0, pf3 = 0;
            double recovery3 = 0;
            double cf3 = 0;



            // Only flow, as this call leaves it, feeds pass 2.
            Q_Functions.Flowrate(ref flow, ref recovery, ref pf, ref cf);


            // Pass 2 runs only when used; the flags choose which of its known values Flowrate
            // receives, the others staying 0.
            if (_project.passList[1].usePass)
            {
                flow2 = flow;
                if(_project.DesignCondition.usePermeate2)
                {
                    pf2 = _project.passList[1].PermeateFlow; 
                }
                
                if(_project.DesignCondition.useRecovery2)
                {
                    recovery2 = _project.passList[1].Recovery;
                }
                if(_project.DesignCondition.useConcentrate2)
                {
                    cf2 = _project.passList[1].ConcentrateFlow;
                }
                

                // Same argument order as the edit handler: permeate out first, feed third.
                Q_Functions.Flowrate(ref pf2, ref recovery2, ref flow2, ref cf2);
                // The result is converted back to the display unit before it is shown.
                txtFP1_2.EditValue = Q_Conversion.flowChangeForPrint(pf2, _project.nowUnit.Flow, false);
            }
            if (_project.passList[2].usePass)
            {

                
                // pf2 is the pass-2 permeate, or 0 when pass 2 is unused, since it is only set
                // inside the block above.
                flow3 = pf2;
                if(_project.DesignCondition.usePermeate3)
                {
                    pf3 = _project.passList[2].PermeateFlow;
                }
                if(_project.DesignCondition.useRecovery3)
                {
                    recovery3 = _project.passList[2].Recovery;
                }
                if(_project.DesignCondition.useConcentrate3)
                {
                    cf3 = _project.passList[2].ConcentrateFlow;
                }
                // Pass 3 follows the same steps with its own flags and passList[2] values.
                Q_Functions.Flowrate(ref pf3, ref recovery3, ref flow3, ref cf3);
                txtFP1_3.EditValue = Q_Conversion.flowChangeForPrint(pf3, _project.nowUnit.Flow, false);

            }
        }
        #endregion


        private void radiopH_CheckedChanged(object sender, EventArgs e)
        {
        }
    }
}
