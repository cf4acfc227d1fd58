using DevExpress.XtraEditors;
using QPlusLib;
using System.Windows.Forms;

namespace QPlus
{
    /// <summary>
    /// Wizard step for the flow figures of the first pass and the optional second pass. The user
    /// fixes some of feed, permeate, concentrate and recovery, and the rest are derived. Every edit
    /// writes into the shared Project and then rebuilds the whole view through setProject.
    /// </summary>
    public class ucWizardStep5_Congifuration : XtraUserControl
    {
        /// <summary>
        /// Shared project instance. Handlers write straight into it, so edits take effect before
        /// save() runs.
        /// </summary>
        private Project _refProject;

        private ucProjectBox _parent;

        private PanelControl panelControl1;

        private LabelControl labelControl1;

        private Panel panel6;

        private TextEdit txt_Feed_2;

        private LabelControl L11_2ndpass;

        private LabelControl L10_1stpass;

        private LabelControl L39_plantcapacity;

        private Panel panel18;

        private TextEdit txtOverallRecovery;

        private LabelControl L41_overallsystemrecovery;

        private LabelControl labelControl76;

        private TextEdit txtFinalFlowRate;

        private LabelControl lbl_unitFlow6;

        private LabelControl L40_finalproductflowrate;

        private Panel panelDouble;

        private Panel panel11;

        private CheckEdit chkRecovery2;

        private CheckEdit chkPermeate2;

        private CheckEdit chkDirect;

        private LabelControl L17_permeateflow;

        private TextEdit txt_Permeate_2;

        private LabelControl labelControl6;

        private LabelControl L18_recovery;

        private LabelControl lbl_unitFlow4;

        private TextEdit txt_Rec_2;

        private Panel panel12;

        private CheckEdit L02_R2_doublepass;

        private LabelControl L09_flowrate;

        private Panel panelSingle;

        private Panel panel8;

        private CheckEdit chkRecovery;

        private CheckEdit chkConcentrate;

        private CheckEdit chkPermeate;

        private CheckEdit chkFeed;

        private LabelControl L13_permeateflow;

        private TextEdit txt_Permeate_1;

        private LabelControl lbl_unitFlow3;

        private TextEdit txt_Feed_1;

        private LabelControl L15_concentrateflow;

        private LabelControl labelControl79;

        private TextEdit txt_Conc_1;

        private LabelControl L14_feedflow;

        private LabelControl L16_recovery;

        private LabelControl lbl_unitFlow1;

        private TextEdit txt_Rec_1;

        private LabelControl lbl_unitFlow2;

        private Panel panel7;

        private CheckEdit L02_R1_singlepass;

        private Panel panel13;

        private LabelControl L07_numberofstage;

        private TextEdit txtDoublePassNumber;

        private Panel panel9;

        private LabelControl L06_numberofstage;

        private TextEdit txtSinglePassNumber;

        private LabelControl L01_systemconfiguration;

        /// <summary>
        /// Flow taken out of first-pass permeate before it feeds the second pass, in stored units.
        /// It is recomputed from PermeateSplitInfo on each rebuild.
        /// </summary>
        private double _split_gpd_pass1 = 0.0;

        /// <summary>
        /// Same split for the second pass, subtracted from second-pass permeate to give the feed of
        /// passList[2].
        /// </summary>
        private double _split_gpd_pass2 = 0.0;

        private System.ComponentModel.IContainer components = null;

        public ucWizardStep5_Congifuration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The arguments must come in the order of the labels they fill. Every argument is a plain
        /// string, so a swap still compiles and only shows up on screen.
        /// </summary>
        internal void setLanguage(string fi_title, string fi_sub1, string fi_flowrateTitle, string fi_1stpassTitle, string fi_1stpassPermeateFlow, string fi_1stpass_feedFlow, string fi_1stpass_concentrate, string fi_1stpassRecovery, string fi_2ndpassTitle, string fi_2ndpassPermeateFlow, string fi_2ndpassRecovery, string fi_nointermediatePump, string fi_overallTitle, string fi_overallFinalpermeateflowrate, string fi_overallRecovery)
        {
            labelControl1.Text = fi_title;
            L01_systemconfiguration.Text = fi_sub1;
            L09_flowrate.Text = fi_flowrateTitle;
            L02_R1_singlepass.Text = fi_1stpassTitle;
            L13_permeateflow.Text = fi_1stpassPermeateFlow;
            L14_feedflow.Text = fi_1stpass_feedFlow;
            L15_concentrateflow.Text = fi_1stpass_concentrate;
            L16_recovery.Text = fi_1stpassRecovery;
            L02_R2_doublepass.Text = fi_2ndpassTitle;
            L17_permeateflow.Text = fi_2ndpassPermeateFlow;
            L18_recovery.Text = fi_2ndpassRecovery;
            chkDirect.Text = fi_nointermediatePump;
            L39_plantcapacity.Text = fi_overallTitle;
            L40_finalproductflowrate.Text = fi_overallFinalpermeateflowrate;
            L41_overallsystemrecovery.Text = fi_overallRecovery;
        }

        /// <summary>
        /// Rebuilds every field from the project and derives the missing flows. The checkbox and
        /// Leave handlers call it after each change. Setting Checked here can raise those handlers
        /// again, so the order of writes below matters.
        /// </summary>
        internal void setProject(ref Project newProject)
        {
            _refProject = newProject;
            txtSinglePassNumber.EditValue = _refProject.passList[0].StageList[0].NumberOfVessels;
            txtDoublePassNumber.EditValue = _refProject.passList[1].StageList[0].NumberOfVessels;
            // Shows the stored plant capacity at first. It is overwritten near the end of this
            // method once the pass flows are known.
            txtFinalFlowRate.EditValue = System.Math.Round(Q_Conversion.flowChangeForPrint(_refProject.plantCapacity.FinalProductFlowRate, _refProject.nowUnit.Flow), 2);
            txtOverallRecovery.EditValue = _refProject.plantCapacity.OverallSystemRecovery;
            // The radio pair is driven from usePass. Writing usePass back keeps the project and
            // the radio pair in step.
            if (_refProject.passList[1].usePass)
            {
                L02_R1_singlepass.Checked = false;
                L02_R2_doublepass.Checked = true;
                panel13.Enabled = true;
                L02_R1_singlepass.Checked = false;
                panel9.Enabled = true;
                panel11.Enabled = true;
                _refProject.passList[1].usePass = true;
            }
            else
            {
                L02_R1_singlepass.Checked = true;
                L02_R2_doublepass.Checked = false;
                panel9.Enabled = true;
                L02_R2_doublepass.Checked = false;
                panel13.Enabled = false;
                panel11.Enabled = false;
                _refProject.passList[1].usePass = false;
            }

            lbl_unitFlow1.Text = Q_Conversion.flowConvert(_refProject.nowUnit.Flow);
            lbl_unitFlow2.Text = Q_Conversion.flowConvert(_refProject.nowUnit.Flow);
            lbl_unitFlow3.Text = Q_Conversion.flowConvert(_refProject.nowUnit.Flow);
            lbl_unitFlow4.Text = Q_Conversion.flowConvert(_refProject.nowUnit.Flow);
            lbl_unitFlow6.Text = Q_Conversion.flowConvert(_refProject.nowUnit.Flow);

            // Counts how many first-pass values the user has fixed. With two or more, the
            // unchecked boxes stay disabled, so at most two inputs are fixed and
            // Q_Functions.Flowrate derives the rest.
            int flowCheckValue = 0;
            if (_refProject.DesignCondition.useFeed)
            {
                flowCheckValue++;
                chkFeed.Checked = true;
                txt_Feed_1.Enabled = true;
                txt_Feed_1.BackColor = System.Drawing.Color.White;
            }
            else
            {
                chkFeed.Enabled = false;
                chkFeed.Checked = false;
                txt_Feed_1.Enabled = false;
                txt_Feed_1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            }
            if (_refProject.DesignCondition.usePermeate)
            {
                flowCheckValue++;
                chkPermeate.Enabled = true;
                chkPermeate.Checked = true;
                txt_Permeate_1.Enabled = true;
                txt_Permeate_1.BackColor = System.Drawing.Color.White;
            }
            else
            {
                chkPermeate.Enabled = false;
                chkPermeate.Checked = false;
                txt_Permeate_1.Enabled = false;
                txt_Permeate_1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            }
            if (_refProject.DesignCondition.useConcentrate)
            {
                flowCheckValue++;
                chkConcentrate.Enabled = true;
                chkConcentrate.Checked = true;
                txt_Conc_1.Enabled = true;
                txt_Conc_1.BackColor = System.Drawing.Color.White;
            }
            else
            {
                chkConcentrate.Enabled = false;
                chkConcentrate.Checked = false;
                txt_Conc_1.Enabled = false;
                txt_Conc_1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            }
            if (_refProject.DesignCondition.useRecovery)
            {
                flowCheckValue++;
                chkRecovery.Enabled = true;
                chkRecovery.Checked = true;
                txt_Rec_1.Enabled = true;
                txt_Rec_1.BackColor = System.Drawing.Color.White;
            }
            else
            {
                chkRecovery.Enabled = false;
                chkRecovery.Checked = false;
                txt_Rec_1.Enabled = false;
                txt_Rec_1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            }
            // Nothing fixed yet: every box and field is enabled and unchecked so the user can pick
            // any first input.
            if (flowCheckValue == 0)
            {
                chkFeed.Checked = false;
                chkFeed.Enabled = true;
                txt_Feed_1.Enabled = true;
                txt_Feed_1.BackColor = System.Drawing.Color.White;
                chkPermeate.Enabled = true;
                chkPermeate.Checked = false;
                txt_Permeate_1.Enabled = true;
                txt_Permeate_1.BackColor = System.Drawing.Color.White;
                chkConcentrate.Enabled = true;
                chkConcentrate.Checked = false;
                txt_Conc_1.Enabled = true;
                txt_Conc_1.BackColor = System.Drawing.Color.White;
                chkRecovery.Enabled = true;
                chkRecovery.Checked = false;
                txt_Rec_1.Enabled = true;
                txt_Rec_1.BackColor = System.Drawing.Color.White;
            }
            // One value fixed: everything stays enabled so a second input can be chosen. The
            // checked state set above is kept.
            if (flowCheckValue == 1)
            {
                chkFeed.Enabled = true;
                txt_Feed_1.Enabled = true;
                txt_Feed_1.BackColor = System.Drawing.Color.White;
                chkPermeate.Enabled = true;
                txt_Permeate_1.Enabled = true;
                txt_Permeate_1.BackColor = System.Drawing.Color.White;
                chkConcentrate.Enabled = true;
                txt_Conc_1.Enabled = true;
                txt_Conc_1.BackColor = System.Drawing.Color.White;
                chkRecovery.Enabled = true;
                txt_Rec_1.Enabled = true;
                txt_Rec_1.BackColor = System.Drawing.Color.White;
            }
            // Values whose flag is off enter Flowrate as zero, which marks them as the ones to
            // derive.
            double feedFlow = 0.0;
            double prodFlow = 0.0;
            double rec = 0.0;
            double conc = 0.0;
            if (_refProject.DesignCondition.useFeed)
            {
                feedFlow = _refProject.passList[0].FeedFlow;
            }
            if (_refProject.DesignCondition.usePermeate)
            {
                prodFlow = _refProject.passList[0].PermeateFlow;
            }
            if (_refProject.DesignCondition.useRecovery)
            {
                rec = _refProject.passList[0].Recovery;
            }
            if (_refProject.DesignCondition.useConcentrate)
            {
                conc = _refProject.passList[0].ConcentrateFlow;
            }
            // Fills in the unknowns among the four values through the ref parameters. The results
            // are shown below in display units.
            Q_Functions.Flowrate(ref prodFlow, ref rec, ref feedFlow, ref conc);
            // Provisional second-pass feed. It is replaced a few lines down once the split is
            // subtracted.
            _refProject.passList[1].FeedFlow = prodFlow;
            txt_Feed_1.EditValue = Q_Conversion.flowChangeForPrint(feedFlow, _refProject.nowUnit.Flow);
            txt_Permeate_1.EditValue = Q_Conversion.flowChangeForPrint(prodFlow, _refProject.nowUnit.Flow);
            txt_Conc_1.EditValue = Q_Conversion.flowChangeForPrint(conc, _refProject.nowUnit.Flow);
            txt_Rec_1.EditValue = rec;
            // Partial is checked after Simple, so when both are positive, Partial wins. Example:
            // permeate 100 with Simple 10 % and Partial 5 absolute gives a split of 5, not 10.
            _split_gpd_pass1 = 0.0;
            if (_refProject.passList[0].PermeateSplitInfo.Simple > 0.0 && _refProject.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
            {
                _split_gpd_pass1 = prodFlow * _refProject.passList[0].PermeateSplitInfo.Simple / 100.0;
            }
            if (_refProject.passList[0].PermeateSplitInfo.Simple > 0.0 && _refProject.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
            {
                _split_gpd_pass1 = _refProject.passList[0].PermeateSplitInfo.Simple;
            }
            if (_refProject.passList[0].PermeateSplitInfo.Partial > 0.0 && _refProject.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
            {
                _split_gpd_pass1 = prodFlow * _refProject.passList[0].PermeateSplitInfo.Partial / 100.0;
            }
            if (_refProject.passList[0].PermeateSplitInfo.Partial > 0.0 && _refProject.passList[0].PermeateSplitInfo.PartialValueType != ValueType.Percent)
            {
                _split_gpd_pass1 = _refProject.passList[0].PermeateSplitInfo.Partial;
            }
            // Second-pass feed is first-pass permeate minus the split. Example: 100 − 5 = 95.
            _refProject.passList[1].FeedFlow = prodFlow - _split_gpd_pass1;
            txt_Feed_2.EditValue = Q_Conversion.flowChangeForPrint(_refProject.passList[1].FeedFlow, _refProject.nowUnit.Flow);
            double feedFlow2pass = 0.0;
            double prodFlow2pass = 0.0;
            double rec2pass = 0.0;
            double conc2pass = 0.0;
            if (_refProject.passList[1].usePass)
            {
                // The count is reused for the second pass. Concentrate2 is counted but has no
                // checkbox on this step.
                flowCheckValue = 0;
                if (_refProject.DesignCondition.usePermeate2)
                {
                    flowCheckValue++;
                    chkPermeate2.Checked = true;
                    txt_Permeate_2.Enabled = true;
                    txt_Permeate_2.BackColor = System.Drawing.Color.White;
                }
                else
                {
                    chkPermeate2.Enabled = false;
                    chkPermeate2.Checked = false;
                    txt_Permeate_2.Enabled = false;
                    txt_Permeate_2.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
                }
                if (_refProject.DesignCondition.useConcentrate2)
                {
                    flowCheckValue++;
                }
                if (_refProject.DesignCondition.useRecovery2)
                {
                    flowCheckValue++;
                    chkRecovery2.Checked = true;
                    txt_Rec_2.Enabled = true;
                    txt_Rec_2.BackColor = System.Drawing.Color.White;
                }
                else
                {
                    chkRecovery2.Enabled = false;
                    chkRecovery2.Checked = false;
                    txt_Rec_2.Enabled = false;
                    txt_Rec_2.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
                }
                // No second-pass value fixed yet: both boxes are enabled and unchecked.
                if (flowCheckValue == 0)
                {
                    chkPermeate2.Enabled = true;
                    chkPermeate2.Checked = false;
                    txt_Permeate_2.Enabled = true;
                    txt_Permeate_2.BackColor = System.Drawing.Color.White;
                    chkRecovery2.Enabled = true;
                    chkRecovery2.Checked = false;
                    txt_Rec_2.Enabled = true;
                    txt_Rec_2.BackColor = System.Drawing.Color.White;
                }
                // The second-pass feed is always derived from the first pass, never typed.
                feedFlow2pass = prodFlow - _split_gpd_pass1;
                if (_refProject.DesignCondition.usePermeate2)
                {
                    prodFlow2pass = _refProject.passList[1].PermeateFlow;
                }
                if (_refProject.DesignCondition.useRecovery2)
                {
                    rec2pass = _refProject.passList[1].Recovery;
                }
                if (_refProject.DesignCondition.useConcentrate2)
                {
                    conc2pass = _refProject.passList[1].ConcentrateFlow;
                }
                Q_Functions.Flowrate(ref prodFlow2pass, ref rec2pass, ref feedFlow2pass, ref conc2pass);
                txt_Feed_2.EditValue = Q_Conversion.flowChangeForPrint(feedFlow2pass, _refProject.nowUnit.Flow);
                txt_Permeate_2.EditValue = Q_Conversion.flowChangeForPrint(prodFlow2pass, _refProject.nowUnit.Flow);
                txt_Rec_2.EditValue = rec2pass;
                // The percentage split is taken from the displayed permeate text, which is in
                // display units. The absolute branches use the stored value as it is.
                if (_refProject.passList[1].PermeateSplitInfo.Simple > 0.0 && _refProject.passList[1].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                {
                    _split_gpd_pass2 = double.Parse(txt_Permeate_2.EditValue.ToString()) * _refProject.passList[1].PermeateSplitInfo.Simple / 100.0;
                }
                if (_refProject.passList[1].PermeateSplitInfo.Simple > 0.0 && _refProject.passList[1].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
                {
                    _split_gpd_pass2 = _refProject.passList[1].PermeateSplitInfo.Simple;
                }
                if (_refProject.passList[1].PermeateSplitInfo.Partial > 0.0 && _refProject.passList[1].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                {
                    _split_gpd_pass2 = double.Parse(txt_Permeate_2.EditValue.ToString()) * _refProject.passList[1].PermeateSplitInfo.Partial / 100.0;
                }
                if (_refProject.passList[1].PermeateSplitInfo.Partial > 0.0 && _refProject.passList[1].PermeateSplitInfo.PartialValueType != ValueType.Percent)
                {
                    _split_gpd_pass2 = _refProject.passList[1].PermeateSplitInfo.Partial;
                }
                // passList[2] receives what leaves the second pass after its split. A third pass
                // entry must therefore exist.
                _refProject.passList[2].FeedFlow = prodFlow2pass - _split_gpd_pass2;
            }
            else
            {
                // Single pass: second-pass values are zeroed, so the percentage splits below
                // evaluate to zero. Only absolute splits remain.
                chkPermeate2.Checked = false;
                chkRecovery2.Checked = false;
                _refProject.passList[1].PermeateFlow = 0.0;
                _refProject.passList[1].ConcentrateFlow = 0.0;
                _refProject.passList[1].Recovery = 0.0;
                txt_Permeate_2.EditValue = 0;
                txt_Permeate_2.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
                txt_Rec_2.EditValue = 0;
                txt_Rec_2.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
                _split_gpd_pass2 = 0.0;
                if (_refProject.passList[1].PermeateSplitInfo.Simple > 0.0 && _refProject.passList[1].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                {
                    _split_gpd_pass2 = double.Parse(txt_Permeate_2.EditValue.ToString()) * _refProject.passList[1].PermeateSplitInfo.Simple / 100.0;
                }
                if (_refProject.passList[1].PermeateSplitInfo.Simple > 0.0 && _refProject.passList[1].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
                {
                    _split_gpd_pass2 = _refProject.passList[1].PermeateSplitInfo.Simple;
                }
                if (_refProject.passList[1].PermeateSplitInfo.Partial > 0.0 && _refProject.passList[1].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                {
                    _split_gpd_pass2 = double.Parse(txt_Permeate_2.EditValue.ToString()) * _refProject.passList[1].PermeateSplitInfo.Partial / 100.0;
                }
                if (_refProject.passList[1].PermeateSplitInfo.Partial > 0.0 && _refProject.passList[1].PermeateSplitInfo.PartialValueType != ValueType.Percent)
                {
                    _split_gpd_pass2 = _refProject.passList[1].PermeateSplitInfo.Partial;
                }
                _refProject.passList[2].FeedFlow = prodFlow2pass - _split_gpd_pass2;
            }
            // The final product is the permeate of the last pass in use. It is read back from the
            // text boxes and converted to stored units.
            double overallFlow = 0.0;
            if (!_refProject.passList[1].usePass)
            {
                overallFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_1.EditValue.ToString()), _refProject.nowUnit.Flow);
            }
            if (_refProject.passList[1].usePass)
            {
                overallFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_2.EditValue.ToString()), _refProject.nowUnit.Flow);
            }
            txtFinalFlowRate.EditValue = Q_Conversion.flowChangeForPrint(overallFlow, _refProject.nowUnit.Flow);
            // Overall recovery is the final flow over first-pass feed, in percent. Example: 75
            // over 100 gives 75. A zero feed gives infinity or NaN.
            txtOverallRecovery.EditValue = overallFlow / Q_Conversion.flowChangeForSave(double.Parse(txt_Feed_1.EditValue.ToString()), _refProject.nowUnit.Flow) * 100.0;
            txtFinalFlowRate.Focus();
        }

        internal void setParent(ucProjectBox p)
        {
            _parent = p;
        }

        private void L02_R1_singlepass_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        private void L02_R2_doublepass_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Writes the fields back into the project. Stage and vessel entries must already exist in
        /// StageList[0]. The text must parse as numbers, otherwise this throws.
        /// </summary>
        internal void save()
        {
            _refProject.passList[0].StageList[0].NumberOfVessels = int.Parse(txtSinglePassNumber.Text);
            _refProject.passList[0].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_1.EditValue.ToString()), _refProject.nowUnit.Flow);
            _refProject.passList[0].FeedFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Feed_1.EditValue.ToString()), _refProject.nowUnit.Flow);
            _refProject.passList[0].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_1.EditValue.ToString()), _refProject.nowUnit.Flow);
            _refProject.passList[0].Recovery = double.Parse(txt_Rec_1.EditValue.ToString());
            // With a single pass, nothing after this is saved. That includes plant capacity and
            // Direct.
            if (!L02_R2_doublepass.Checked)
            {
                return;
            }
            _refProject.passList[1].usePass = true;
            _refProject.passList[1].StageList[0].NumberOfVessels = int.Parse(txtDoublePassNumber.Text);
            _refProject.passList[1].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_2.EditValue.ToString()), _refProject.nowUnit.Flow);
            _refProject.passList[1].Recovery = double.Parse(txt_Rec_2.EditValue.ToString());
            // The final flow is shown in display units and converted back to stored units.
            _refProject.plantCapacity.FinalProductFlowRate = Q_Conversion.flowChangeForSave(float.Parse(txtFinalFlowRate.EditValue.ToString()), _refProject.nowUnit.Flow);
            _refProject.plantCapacity.OverallSystemRecovery = float.Parse(txtOverallRecovery.EditValue.ToString());
            _refProject.Direct = chkDirect.Checked;
        }

        private void txtSinglePermeate_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            (sender as TextEdit).SelectAll();
        }

        /// <summary>
        /// Selecting the first pass alone disables the second-pass panels and marks the pass
        /// unused. It does not call setProject.
        /// </summary>
        private void L02_R1_singlepass_Click(object sender, System.EventArgs e)
        {
            panel9.Enabled = true;
            L02_R2_doublepass.Checked = false;
            panel13.Enabled = false;
            panel11.Enabled = false;
            _refProject.passList[1].usePass = false;
        }

        /// <summary>
        /// Selecting the second pass re-enables its inputs and then rebuilds everything so its
        /// flows are derived.
        /// </summary>
        private void L02_R2_doublepass_Click(object sender, System.EventArgs e)
        {
            txt_Permeate_2.Enabled = true;
            txt_Rec_2.Enabled = true;
            chkPermeate2.Enabled = true;
            chkRecovery2.Enabled = true;
            panel13.Enabled = true;
            L02_R1_singlepass.Checked = false;
            panel9.Enabled = true;
            panel11.Enabled = true;
            _refProject.passList[1].usePass = true;
            setProject(ref _refProject);
        }

        /// <summary>
        /// Unchecking clears the stored value as well as the flag, so a later rebuild cannot bring
        /// back the old number.
        /// </summary>
        private void chkFeed_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!chkFeed.Checked)
            {
                _refProject.passList[0].FeedFlow = 0.0;
                _refProject.DesignCondition.useFeed = false;
            }
            else
            {
                System.Console.WriteLine("chkFeed set True");
                _refProject.DesignCondition.useFeed = true;
            }
            setProject(ref _refProject);
        }

        private void chkPermeate_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!chkPermeate.Checked)
            {
                _refProject.passList[0].PermeateFlow = 0.0;
                _refProject.DesignCondition.usePermeate = false;
            }
            else
            {
                _refProject.DesignCondition.usePermeate = true;
            }
            setProject(ref _refProject);
        }

        private void chkConcentrate_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!chkConcentrate.Checked)
            {
                _refProject.passList[0].ConcentrateFlow = 0.0;
                _refProject.DesignCondition.useConcentrate = false;
            }
            else
            {
                _refProject.DesignCondition.useConcentrate = true;
            }
            setProject(ref _refProject);
        }

        private void chkRecovery_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!chkRecovery.Checked)
            {
                _refProject.passList[0].Recovery = 0.0;
                _refProject.DesignCondition.useRecovery = false;
            }
            else
            {
                _refProject.DesignCondition.useRecovery = true;
            }
            setProject(ref _refProject);
        }

        private void chkPermeate2_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!chkPermeate2.Checked)
            {
                _refProject.passList[1].PermeateFlow = 0.0;
                _refProject.DesignCondition.usePermeate2 = false;
            }
            else
            {
                _refProject.DesignCondition.usePermeate2 = true;
            }
            setProject(ref _refProject);
        }

        private void chkRecovery2_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!chkRecovery2.Checked)
            {
                _refProject.passList[1].Recovery = 0.0;
                _refProject.DesignCondition.useRecovery2 = false;
            }
            else
            {
                _refProject.DesignCondition.useRecovery2 = true;
            }
            setProject(ref _refProject);
        }

        /// <summary>
        /// Leaving a first-pass field with a positive value fixes it. Zero or a negative value
        /// frees it for derivation.
        /// </summary>
        private void txt_Permeate_1_Leave(object sender, System.EventArgs e)
        {
            if (double.Parse(txt_Permeate_1.EditValue.ToString()) > 0.0)
            {
                _refProject.passList[0].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_1.EditValue.ToString()), _refProject.nowUnit.Flow);
                _refProject.DesignCondition.usePermeate = true;
            }
            else
            {
                _refProject.passList[0].PermeateFlow = 0.0;
                _refProject.DesignCondition.usePermeate = false;
            }
            setProject(ref _refProject);
        }

        private void txt_Feed_1_Leave(object sender, System.EventArgs e)
        {
            if (double.Parse(txt_Feed_1.EditValue.ToString()) > 0.0)
            {
                _refProject.passList[0].FeedFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Feed_1.EditValue.ToString()), _refProject.nowUnit.Flow);
                _refProject.DesignCondition.useFeed = true;
            }
            else
            {
                _refProject.passList[0].FeedFlow = 0.0;
                _refProject.DesignCondition.useFeed = false;
            }
            setProject(ref _refProject);
        }

        private void txt_Conc_1_Leave(object sender, System.EventArgs e)
        {
            if (double.Parse(txt_Conc_1.EditValue.ToString()) > 0.0)
            {
                _refProject.passList[0].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_1.EditValue.ToString()), _refProject.nowUnit.Flow);
                _refProject.DesignCondition.useConcentrate = true;
            }
            else
            {
                _refProject.passList[0].ConcentrateFlow = 0.0;
                _refProject.DesignCondition.useConcentrate = false;
            }
            setProject(ref _refProject);
        }

        private void txt_Rec_1_Leave(object sender, System.EventArgs e)
        {
            if (double.Parse(txt_Rec_1.EditValue.ToString()) > 0.0)
            {
                _refProject.passList[0].Recovery = double.Parse(txt_Rec_1.EditValue.ToString());
                _refProject.DesignCondition.useRecovery = true;
            }
            else
            {
                _refProject.passList[0].Recovery = 0.0;
                _refProject.DesignCondition.useRecovery = false;
            }
            setProject(ref _refProject);
        }

        /// <summary>
        /// For the second pass, a non-zero value fixes the input, but zero leaves the flag and the
        /// stored value unchanged.
        /// </summary>
        private void txt_Permeate_2_Leave(object sender, System.EventArgs e)
        {
            if (double.Parse(txt_Permeate_2.EditValue.ToString()) != 0.0)
            {
                _refProject.passList[1].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_2.EditValue.ToString()), _refProject.nowUnit.Flow);
                _refProject.DesignCondition.usePermeate2 = true;
            }
            setProject(ref _refProject);
        }

        private void txt_Rec_2_Leave(object sender, System.EventArgs e)
        {
            if (double.Parse(txt_Rec_2.EditValue.ToString()) != 0.0)
            {
                _refProject.passList[1].Recovery = double.Parse(txt_Rec_2.EditValue.ToString());
                _refProject.DesignCondition.useRecovery2 = true;
            }
            setProject(ref _refProject);
        }

        /// <summary>
        /// Live recalculation of the first pass from the raw text. At least two positive values are
        /// needed. With fewer, the second-pass feed is cleared and nothing else changes.
        /// </summary>
        private void flowRateCalculate(object sender, System.EventArgs e)
        {
            double feed = 0.0;
            double prod = 0.0;
            double rec = 0.0;
            double conc = 0.0;
            feed = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Feed_1.Text), _refProject.nowUnit.Flow);
            prod = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Permeate_1.Text), _refProject.nowUnit.Flow);
            rec = Q_Math.doubleParse(txt_Rec_1.Text);
            conc = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Conc_1.Text), _refProject.nowUnit.Flow);
            int givenCount = 0;
            if (feed > 0.0)
            {
                givenCount++;
            }
            if (prod > 0.0)
            {
                givenCount++;
            }
            if (rec > 0.0)
            {
                givenCount++;
            }
            if (conc > 0.0)
            {
                givenCount++;
            }
            if (givenCount < 2)
            {
                _refProject.passList[1].FeedFlow = 0.0;
                return;
            }
            // Values the user typed but did not fix are zeroed so Flowrate derives them instead.
            if (!_refProject.DesignCondition.usePermeate)
            {
                prod = 0.0;
            }
            if (!_refProject.DesignCondition.useConcentrate)
            {
                conc = 0.0;
            }
            if (!_refProject.DesignCondition.useFeed)
            {
                feed = 0.0;
            }
            if (!_refProject.DesignCondition.useRecovery)
            {
                rec = 0.0;
            }
            Q_Functions.Flowrate(ref prod, ref rec, ref feed, ref conc);
            _refProject.passList[0].FeedFlow = feed;
            _refProject.passList[0].PermeateFlow = prod;
            _refProject.passList[0].Recovery = rec;
            _refProject.passList[0].ConcentrateFlow = conc;
            // Only Partial is subtracted here. Simple is ignored in this path, unlike in
            // setProject. Example: permeate 100 with Partial 10 % gives feed 90.
            _refProject.passList[1].FeedFlow = _refProject.passList[0].PermeateFlow;
            if (_refProject.passList[0].PermeateSplitInfo.Partial > 0.0)
            {
                if (_refProject.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                {
                    _refProject.passList[1].FeedFlow -= _refProject.passList[1].FeedFlow * _refProject.passList[0].PermeateSplitInfo.Partial / 100.0;
                }
                else
                {
                    _refProject.passList[1].FeedFlow -= _refProject.passList[0].PermeateSplitInfo.Partial;
                }
            }
            txt_Feed_1.EditValue = Q_Conversion.flowChangeForPrint(feed, _refProject.nowUnit.Flow);
            txt_Permeate_1.EditValue = Q_Conversion.flowChangeForPrint(prod, _refProject.nowUnit.Flow);
            // Recovery is shown rounded to two decimals. The stored value keeps full precision.
            txt_Rec_1.EditValue = System.Math.Round(rec, 2);
            txt_Conc_1.EditValue = Q_Conversion.flowChangeForPrint(conc, _refProject.nowUnit.Flow);
            txt_Feed_2.EditValue = Q_Conversion.flowChangeForPrint(_refProject.passList[1].FeedFlow, _refProject.nowUnit.Flow);
            QCalculate qCalculate = new QCalculate();
            // The export list is reset to a single entry before calculating for pass index 0. Any
            // exception from the calculation is dropped, so the entered flows stay as they are.
            try
            {
                _refProject.passExportList.Clear();
                _refProject.passExportList.Add(new ProjectExportData());
                qCalculate.startIonbanceCalculate(ref _refProject, 0);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Live recalculation of the second pass. Its feed always comes from the first pass, so one
        /// positive value is enough to proceed.
        /// </summary>
        private void flowRateCalculate2(object sender, System.EventArgs e)
        {
            _split_gpd_pass1 = 0.0;
            if (_refProject.passList[0].PermeateSplitInfo.Simple > 0.0 && _refProject.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
            {
                _split_gpd_pass1 = _refProject.passList[0].PermeateFlow * _refProject.passList[0].PermeateSplitInfo.Simple / 100.0;
            }
            if (_refProject.passList[0].PermeateSplitInfo.Simple > 0.0 && _refProject.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
            {
                _split_gpd_pass1 = _refProject.passList[0].PermeateSplitInfo.Simple;
            }
            if (_refProject.passList[0].PermeateSplitInfo.Partial > 0.0 && _refProject.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
            {
                _split_gpd_pass1 = _refProject.passList[0].PermeateFlow * _refProject.passList[0].PermeateSplitInfo.Partial / 100.0;
            }
            if (_refProject.passList[0].PermeateSplitInfo.Partial > 0.0 && _refProject.passList[0].PermeateSplitInfo.PartialValueType != ValueType.Percent)
            {
                _split_gpd_pass1 = _refProject.passList[0].PermeateSplitInfo.Partial;
            }
            double feed = 0.0;
            double prod = 0.0;
            double rec = 0.0;
            double conc = 0.0;
            // The stored first-pass permeate is already in gpd, the unit the split is in.
            feed = _refProject.passList[0].PermeateFlow - _split_gpd_pass1;
            prod = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Permeate_2.Text), _refProject.nowUnit.Flow);
            rec = Q_Math.doubleParse(txt_Rec_2.Text);
            int givenCount = 0;
            if (feed > 0.0)
            {
                givenCount++;
            }
            if (prod > 0.0)
            {
                givenCount++;
            }
            if (rec > 0.0)
            {
                givenCount++;
            }
            // conc is always zero at this point, so this check never adds to the count.
            if (conc > 0.0)
            {
                givenCount++;
            }
            if (givenCount < 1)
            {
                _refProject.passList[2].FeedFlow = 0.0;
                return;
            }
            if (!_refProject.DesignCondition.usePermeate2)
            {
                prod = 0.0;
            }
            if (!_refProject.DesignCondition.useConcentrate2)
            {
                conc = 0.0;
            }
            if (!_refProject.DesignCondition.useRecovery2)
            {
                rec = 0.0;
            }
            Q_Functions.Flowrate(ref prod, ref rec, ref feed, ref conc);
            _refProject.passList[1].FeedFlow = feed;
            _refProject.passList[1].PermeateFlow = prod;
            _refProject.passList[1].Recovery = rec;
            _refProject.passList[1].ConcentrateFlow = conc;
            // Everything from the second pass goes on to passList[2], with no split taken off.
            _refProject.passList[2].FeedFlow = prod;
            // These values are written as strings, while other paths write numbers. Both go
            // through ToString when read back.
            txt_Feed_2.EditValue = Q_Conversion.flowChangeForPrint(feed, _refProject.nowUnit.Flow).ToString();
            txt_Permeate_2.EditValue = Q_Conversion.flowChangeForPrint(prod, _refProject.nowUnit.Flow).ToString();
            txt_Rec_2.EditValue = rec;
            QCalculate qCalculate = new QCalculate();
            try
            {
                _refProject.passExportList.Clear();
                _refProject.passExportList.Add(new ProjectExportData());
                qCalculate.getAverageFlux(ref _refProject, 1);
            }
            catch (System.Exception)
            {
            }
        }

        private void panel6_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panelControl1 = new PanelControl();
            labelControl1 = new LabelControl();
            panel6 = new Panel();
            txt_Feed_2 = new TextEdit();
            L11_2ndpass = new LabelControl();
            L10_1stpass = new LabelControl();
            L39_plantcapacity = new LabelControl();
            panel18 = new Panel();
            txtOverallRecovery = new TextEdit();
            L41_overallsystemrecovery = new LabelControl();
            labelControl76 = new LabelControl();
            txtFinalFlowRate = new TextEdit();
            lbl_unitFlow6 = new LabelControl();
            L40_finalproductflowrate = new LabelControl();
            panelDouble = new Panel();
            panel11 = new Panel();
            chkRecovery2 = new CheckEdit();
            chkPermeate2 = new CheckEdit();
            chkDirect = new CheckEdit();
            L17_permeateflow = new LabelControl();
            txt_Permeate_2 = new TextEdit();
            labelControl6 = new LabelControl();
            L18_recovery = new LabelControl();
            lbl_unitFlow4 = new LabelControl();
            txt_Rec_2 = new TextEdit();
            panel12 = new Panel();
            L02_R2_doublepass = new CheckEdit();
            L09_flowrate = new LabelControl();
            panelSingle = new Panel();
            panel8 = new Panel();
            chkRecovery = new CheckEdit();
            chkConcentrate = new CheckEdit();
            chkPermeate = new CheckEdit();
            chkFeed = new CheckEdit();
            L13_permeateflow = new LabelControl();
            txt_Permeate_1 = new TextEdit();
            lbl_unitFlow3 = new LabelControl();
            txt_Feed_1 = new TextEdit();
            L15_concentrateflow = new LabelControl();
            labelControl79 = new LabelControl();
            txt_Conc_1 = new TextEdit();
            L14_feedflow = new LabelControl();
            L16_recovery = new LabelControl();
            lbl_unitFlow1 = new LabelControl();
            txt_Rec_1 = new TextEdit();
            lbl_unitFlow2 = new LabelControl();
            panel7 = new Panel();
            L02_R1_singlepass = new CheckEdit();
            panel13 = new Panel();
            L07_numberofstage = new LabelControl();
            txtDoublePassNumber = new TextEdit();
            panel9 = new Panel();
            L06_numberofstage = new LabelControl();
            txtSinglePassNumber = new TextEdit();
            L01_systemconfiguration = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txt_Feed_2.Properties).BeginInit();
            panel18.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtOverallRecovery.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtFinalFlowRate.Properties).BeginInit();
            panelDouble.SuspendLayout();
            panel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chkRecovery2.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkPermeate2.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkDirect.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txt_Permeate_2.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txt_Rec_2.Properties).BeginInit();
            panel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)L02_R2_doublepass.Properties).BeginInit();
            panelSingle.SuspendLayout();
            panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chkRecovery.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkConcentrate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkPermeate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkFeed.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txt_Permeate_1.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txt_Feed_1.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txt_Conc_1.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txt_Rec_1.Properties).BeginInit();
            panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)L02_R1_singlepass.Properties).BeginInit();
            panel13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtDoublePassNumber.Properties).BeginInit();
            panel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtSinglePassNumber.Properties).BeginInit();
            SuspendLayout();
            // panelControl1
            panelControl1.Appearance.BackColor = System.Drawing.Color.Silver;
            panelControl1.Appearance.Options.UseBackColor = true;
            panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl1.Controls.Add(labelControl1);
            panelControl1.Dock = DockStyle.Top;
            panelControl1.Location = new System.Drawing.Point(0, 0);
            panelControl1.Margin = new Padding(2);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(719, 42);
            panelControl1.TabIndex = 32;
            // labelControl1
            labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.AutoSizeMode = LabelAutoSizeMode.None;
            labelControl1.Dock = DockStyle.Fill;
            labelControl1.Location = new System.Drawing.Point(0, 0);
            labelControl1.Margin = new Padding(2);
            labelControl1.Name = "labelControl1";
            labelControl1.Padding = new Padding(14, 0, 0, 0);
            labelControl1.Size = new System.Drawing.Size(719, 42);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "5. Flow Information";
            // panel6
            panel6.Controls.Add(txt_Feed_2);
            panel6.Controls.Add(L11_2ndpass);
            panel6.Controls.Add(L10_1stpass);
            panel6.Controls.Add(L39_plantcapacity);
            panel6.Controls.Add(panel18);
            panel6.Controls.Add(panelDouble);
            panel6.Controls.Add(L09_flowrate);
            panel6.Controls.Add(panelSingle);
            panel6.Controls.Add(panel13);
            panel6.Controls.Add(panel9);
            panel6.Controls.Add(L01_systemconfiguration);
            panel6.Dock = DockStyle.Fill;
            panel6.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            panel6.Location = new System.Drawing.Point(0, 42);
            panel6.Margin = new Padding(2);
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(719, 541);
            panel6.TabIndex = 0;
            panel6.Paint += new PaintEventHandler(panel6_Paint);
            // txt_Feed_2
            txt_Feed_2.EditValue = 0D;
            txt_Feed_2.Enabled = false;
            txt_Feed_2.Location = new System.Drawing.Point(417, 43);
            txt_Feed_2.Margin = new Padding(1, 2, 1, 2);
            txt_Feed_2.Name = "txt_Feed_2";
            txt_Feed_2.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            txt_Feed_2.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            txt_Feed_2.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            txt_Feed_2.Properties.Appearance.Options.UseBackColor = true;
            txt_Feed_2.Properties.Appearance.Options.UseBorderColor = true;
            txt_Feed_2.Properties.Appearance.Options.UseFont = true;
            txt_Feed_2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            txt_Feed_2.Properties.DisplayFormat.FormatString = "0.00";
            txt_Feed_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Feed_2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txt_Feed_2.Size = new System.Drawing.Size(44, 16);
            txt_Feed_2.TabIndex = 265;
            txt_Feed_2.Visible = false;
            // L11_2ndpass
            L11_2ndpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L11_2ndpass.Appearance.Options.UseFont = true;
            L11_2ndpass.Location = new System.Drawing.Point(264, 29);
            L11_2ndpass.Margin = new Padding(2);
            L11_2ndpass.Name = "L11_2ndpass";
            L11_2ndpass.Size = new System.Drawing.Size(37, 12);
            L11_2ndpass.TabIndex = 239;
            L11_2ndpass.Text = "2nd Pass";
            L11_2ndpass.Visible = false;
            // L10_1stpass
            L10_1stpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L10_1stpass.Appearance.Options.UseFont = true;
            L10_1stpass.Location = new System.Drawing.Point(141, 29);
            L10_1stpass.Margin = new Padding(2);
            L10_1stpass.Name = "L10_1stpass";
            L10_1stpass.Size = new System.Drawing.Size(34, 12);
            L10_1stpass.TabIndex = 239;
            L10_1stpass.Text = "1st Pass";
            L10_1stpass.Visible = false;
            // L39_plantcapacity
            L39_plantcapacity.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L39_plantcapacity.Appearance.Options.UseFont = true;
            L39_plantcapacity.Location = new System.Drawing.Point(16, 289);
            L39_plantcapacity.Margin = new Padding(2);
            L39_plantcapacity.Name = "L39_plantcapacity";
            L39_plantcapacity.Size = new System.Drawing.Size(76, 15);
            L39_plantcapacity.TabIndex = 264;
            L39_plantcapacity.Text = "Plant Capacity";
            // panel18
            panel18.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            panel18.Controls.Add(txtOverallRecovery);
            panel18.Controls.Add(L41_overallsystemrecovery);
            panel18.Controls.Add(labelControl76);
            panel18.Controls.Add(txtFinalFlowRate);
            panel18.Controls.Add(lbl_unitFlow6);
            panel18.Controls.Add(L40_finalproductflowrate);
            panel18.Location = new System.Drawing.Point(9, 309);
            panel18.Margin = new Padding(2);
            panel18.Name = "panel18";
            panel18.Size = new System.Drawing.Size(506, 39);
            panel18.TabIndex = 262;
            // txtOverallRecovery
            txtOverallRecovery.Location = new System.Drawing.Point(386, 9);
            txtOverallRecovery.Margin = new Padding(2);
            txtOverallRecovery.Name = "txtOverallRecovery";
            txtOverallRecovery.Properties.Appearance.BackColor = System.Drawing.Color.MistyRose;
            txtOverallRecovery.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            txtOverallRecovery.Properties.Appearance.Options.UseBackColor = true;
            txtOverallRecovery.Properties.Appearance.Options.UseFont = true;
            txtOverallRecovery.Properties.DisplayFormat.FormatString = "0.##";
            txtOverallRecovery.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtOverallRecovery.Properties.EditFormat.FormatString = "f";
            txtOverallRecovery.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtOverallRecovery.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtOverallRecovery.Properties.ReadOnly = true;
            txtOverallRecovery.Size = new System.Drawing.Size(49, 22);
            txtOverallRecovery.TabIndex = 7;
            // L41_overallsystemrecovery
            L41_overallsystemrecovery.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L41_overallsystemrecovery.Appearance.Options.UseFont = true;
            L41_overallsystemrecovery.Location = new System.Drawing.Point(247, 13);
            L41_overallsystemrecovery.Margin = new Padding(2);
            L41_overallsystemrecovery.Name = "L41_overallsystemrecovery";
            L41_overallsystemrecovery.Size = new System.Drawing.Size(139, 15);
            L41_overallsystemrecovery.TabIndex = 196;
            L41_overallsystemrecovery.Text = "- Overall system recovery :";
            // labelControl76
            labelControl76.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            labelControl76.Appearance.Options.UseFont = true;
            labelControl76.Location = new System.Drawing.Point(440, 13);
            labelControl76.Margin = new Padding(2);
            labelControl76.Name = "labelControl76";
            labelControl76.Size = new System.Drawing.Size(10, 15);
            labelControl76.TabIndex = 198;
            labelControl76.Text = "%";
            // txtFinalFlowRate
            txtFinalFlowRate.Location = new System.Drawing.Point(144, 9);
            txtFinalFlowRate.Margin = new Padding(2);
            txtFinalFlowRate.Name = "txtFinalFlowRate";
            txtFinalFlowRate.Properties.Appearance.BackColor = System.Drawing.Color.MistyRose;
            txtFinalFlowRate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            txtFinalFlowRate.Properties.Appearance.Options.UseBackColor = true;
            txtFinalFlowRate.Properties.Appearance.Options.UseFont = true;
            txtFinalFlowRate.Properties.DisplayFormat.FormatString = "0.00";
            txtFinalFlowRate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtFinalFlowRate.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtFinalFlowRate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtFinalFlowRate.Properties.ReadOnly = true;
            txtFinalFlowRate.Size = new System.Drawing.Size(49, 22);
            txtFinalFlowRate.TabIndex = 6;
            txtFinalFlowRate.MouseUp += new MouseEventHandler(txtSinglePermeate_MouseUp);
            // lbl_unitFlow6
            lbl_unitFlow6.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            lbl_unitFlow6.Appearance.Options.UseFont = true;
            lbl_unitFlow6.Location = new System.Drawing.Point(197, 13);
            lbl_unitFlow6.Margin = new Padding(2);
            lbl_unitFlow6.Name = "lbl_unitFlow6";
            lbl_unitFlow6.Size = new System.Drawing.Size(33, 15);
            lbl_unitFlow6.TabIndex = 195;
            lbl_unitFlow6.Text = "m3/hr";
            // L40_finalproductflowrate
            L40_finalproductflowrate.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L40_finalproductflowrate.Appearance.Options.UseFont = true;
            L40_finalproductflowrate.Location = new System.Drawing.Point(5, 13);
            L40_finalproductflowrate.Margin = new Padding(2);
            L40_finalproductflowrate.Name = "L40_finalproductflowrate";
            L40_finalproductflowrate.Size = new System.Drawing.Size(139, 15);
            L40_finalproductflowrate.TabIndex = 193;
            L40_finalproductflowrate.Text = "- Final product flow rate   :";
            // panelDouble
            panelDouble.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            panelDouble.Controls.Add(panel11);
            panelDouble.Controls.Add(panel12);
            panelDouble.Location = new System.Drawing.Point(264, 86);
            panelDouble.Margin = new Padding(2);
            panelDouble.Name = "panelDouble";
            panelDouble.Size = new System.Drawing.Size(251, 183);
            panelDouble.TabIndex = 257;
            // panel11
            panel11.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            panel11.Controls.Add(chkRecovery2);
            panel11.Controls.Add(chkPermeate2);
            panel11.Controls.Add(chkDirect);
            panel11.Controls.Add(L17_permeateflow);
            panel11.Controls.Add(txt_Permeate_2);
            panel11.Controls.Add(labelControl6);
            panel11.Controls.Add(L18_recovery);
            panel11.Controls.Add(lbl_unitFlow4);
            panel11.Controls.Add(txt_Rec_2);
            panel11.Dock = DockStyle.Top;
            panel11.Enabled = false;
            panel11.Location = new System.Drawing.Point(0, 21);
            panel11.Margin = new Padding(2);
            panel11.Name = "panel11";
            panel11.Size = new System.Drawing.Size(251, 147);
            panel11.TabIndex = 240;
            // chkRecovery2
            chkRecovery2.Location = new System.Drawing.Point(110, 44);
            chkRecovery2.Margin = new Padding(2);
            chkRecovery2.Name = "chkRecovery2";
            chkRecovery2.Properties.Caption = "";
            chkRecovery2.Size = new System.Drawing.Size(18, 19);
            chkRecovery2.TabIndex = 253;
            chkRecovery2.CheckedChanged += new System.EventHandler(chkRecovery2_CheckedChanged);
            // chkPermeate2
            chkPermeate2.Location = new System.Drawing.Point(110, 15);
            chkPermeate2.Margin = new Padding(2);
            chkPermeate2.Name = "chkPermeate2";
            chkPermeate2.Properties.Caption = "";
            chkPermeate2.Size = new System.Drawing.Size(18, 19);
            chkPermeate2.TabIndex = 252;
            chkPermeate2.CheckedChanged += new System.EventHandler(chkPermeate2_CheckedChanged);
            // chkDirect
            chkDirect.Location = new System.Drawing.Point(16, 72);
            chkDirect.Margin = new Padding(2);
            chkDirect.Name = "chkDirect";
            chkDirect.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            chkDirect.Properties.Appearance.Options.UseFont = true;
            chkDirect.Properties.Caption = "Direct";
            chkDirect.Size = new System.Drawing.Size(54, 19);
            chkDirect.TabIndex = 251;
            chkDirect.Visible = false;
            // L17_permeateflow
            L17_permeateflow.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L17_permeateflow.Appearance.Options.UseFont = true;
            L17_permeateflow.Location = new System.Drawing.Point(16, 17);
            L17_permeateflow.Margin = new Padding(2);
            L17_permeateflow.Name = "L17_permeateflow";
            L17_permeateflow.Size = new System.Drawing.Size(79, 15);
            L17_permeateflow.TabIndex = 240;
            L17_permeateflow.Text = "Permeate flow ";
            // txt_Permeate_2
            txt_Permeate_2.Location = new System.Drawing.Point(132, 11);
            txt_Permeate_2.Margin = new Padding(2);
            txt_Permeate_2.Name = "txt_Permeate_2";
            txt_Permeate_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            txt_Permeate_2.Properties.Appearance.Options.UseFont = true;
            txt_Permeate_2.Properties.DisplayFormat.FormatString = "0.##";
            txt_Permeate_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Permeate_2.Properties.EditFormat.FormatString = "f";
            txt_Permeate_2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Permeate_2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txt_Permeate_2.Size = new System.Drawing.Size(53, 22);
            txt_Permeate_2.TabIndex = 4;
            txt_Permeate_2.Leave += new System.EventHandler(txt_Permeate_2_Leave);
            txt_Permeate_2.MouseUp += new MouseEventHandler(txtSinglePermeate_MouseUp);
            // labelControl6
            labelControl6.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            labelControl6.Appearance.Options.UseFont = true;
            labelControl6.Location = new System.Drawing.Point(189, 46);
            labelControl6.Margin = new Padding(2);
            labelControl6.Name = "labelControl6";
            labelControl6.Size = new System.Drawing.Size(10, 15);
            labelControl6.TabIndex = 243;
            labelControl6.Text = "%";
            // L18_recovery
            L18_recovery.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L18_recovery.Appearance.Options.UseFont = true;
            L18_recovery.Location = new System.Drawing.Point(16, 46);
            L18_recovery.Margin = new Padding(2);
            L18_recovery.Name = "L18_recovery";
            L18_recovery.Size = new System.Drawing.Size(51, 15);
            L18_recovery.TabIndex = 248;
            L18_recovery.Text = "Recovery ";
            // lbl_unitFlow4
            lbl_unitFlow4.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            lbl_unitFlow4.Appearance.Options.UseFont = true;
            lbl_unitFlow4.Location = new System.Drawing.Point(189, 17);
            lbl_unitFlow4.Margin = new Padding(2);
            lbl_unitFlow4.Name = "lbl_unitFlow4";
            lbl_unitFlow4.Size = new System.Drawing.Size(33, 15);
            lbl_unitFlow4.TabIndex = 241;
            lbl_unitFlow4.Text = "m3/hr";
            // txt_Rec_2
            txt_Rec_2.Location = new System.Drawing.Point(132, 40);
            txt_Rec_2.Margin = new Padding(2);
            txt_Rec_2.Name = "txt_Rec_2";
            txt_Rec_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            txt_Rec_2.Properties.Appearance.Options.UseFont = true;
            txt_Rec_2.Properties.DisplayFormat.FormatString = "0.##";
            txt_Rec_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Rec_2.Properties.EditFormat.FormatString = "f";
            txt_Rec_2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Rec_2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txt_Rec_2.Size = new System.Drawing.Size(53, 22);
            txt_Rec_2.TabIndex = 5;
            txt_Rec_2.Leave += new System.EventHandler(txt_Rec_2_Leave);
            txt_Rec_2.MouseUp += new MouseEventHandler(txtSinglePermeate_MouseUp);
            // panel12
            panel12.BackColor = System.Drawing.Color.LightGray;
            panel12.Controls.Add(L02_R2_doublepass);
            panel12.Dock = DockStyle.Top;
            panel12.Location = new System.Drawing.Point(0, 0);
            panel12.Margin = new Padding(2);
            panel12.Name = "panel12";
            panel12.Size = new System.Drawing.Size(251, 21);
            panel12.TabIndex = 239;
            // L02_R2_doublepass
            L02_R2_doublepass.Location = new System.Drawing.Point(0, 2);
            L02_R2_doublepass.Margin = new Padding(2);
            L02_R2_doublepass.Name = "L02_R2_doublepass";
            L02_R2_doublepass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L02_R2_doublepass.Properties.Appearance.Options.UseFont = true;
            L02_R2_doublepass.Properties.Caption = "2nd Pass";
            L02_R2_doublepass.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            L02_R2_doublepass.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            L02_R2_doublepass.Properties.RadioGroupIndex = 0;
            L02_R2_doublepass.Size = new System.Drawing.Size(70, 19);
            L02_R2_doublepass.TabIndex = 258;
            L02_R2_doublepass.TabStop = false;
            L02_R2_doublepass.CheckedChanged += new System.EventHandler(L02_R2_doublepass_CheckedChanged);
            L02_R2_doublepass.Click += new System.EventHandler(L02_R2_doublepass_Click);
            // L09_flowrate
            L09_flowrate.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L09_flowrate.Appearance.Options.UseFont = true;
            L09_flowrate.Location = new System.Drawing.Point(11, 67);
            L09_flowrate.Margin = new Padding(2);
            L09_flowrate.Name = "L09_flowrate";
            L09_flowrate.Size = new System.Drawing.Size(48, 15);
            L09_flowrate.TabIndex = 239;
            L09_flowrate.Text = "Flow rate";
            // panelSingle
            panelSingle.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            panelSingle.Controls.Add(panel8);
            panelSingle.Controls.Add(panel7);
            panelSingle.Location = new System.Drawing.Point(11, 86);
            panelSingle.Margin = new Padding(2);
            panelSingle.Name = "panelSingle";
            panelSingle.Size = new System.Drawing.Size(249, 183);
            panelSingle.TabIndex = 239;
            // panel8
            panel8.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            panel8.Controls.Add(chkRecovery);
            panel8.Controls.Add(chkConcentrate);
            panel8.Controls.Add(chkPermeate);
            panel8.Controls.Add(chkFeed);
            panel8.Controls.Add(L13_permeateflow);
            panel8.Controls.Add(txt_Permeate_1);
            panel8.Controls.Add(lbl_unitFlow3);
            panel8.Controls.Add(txt_Feed_1);
            panel8.Controls.Add(L15_concentrateflow);
            panel8.Controls.Add(labelControl79);
            panel8.Controls.Add(txt_Conc_1);
            panel8.Controls.Add(L14_feedflow);
            panel8.Controls.Add(L16_recovery);
            panel8.Controls.Add(lbl_unitFlow1);
            panel8.Controls.Add(txt_Rec_1);
            panel8.Controls.Add(lbl_unitFlow2);
            panel8.Dock = DockStyle.Top;
            panel8.Location = new System.Drawing.Point(0, 21);
            panel8.Margin = new Padding(2);
            panel8.Name = "panel8";
            panel8.Size = new System.Drawing.Size(249, 147);
            panel8.TabIndex = 240;
            // chkRecovery
            chkRecovery.Location = new System.Drawing.Point(127, 104);
            chkRecovery.Margin = new Padding(2);
            chkRecovery.Name = "chkRecovery";
            chkRecovery.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            chkRecovery.Properties.Appearance.Options.UseFont = true;
            chkRecovery.Properties.Caption = "";
            chkRecovery.Size = new System.Drawing.Size(18, 19);
            chkRecovery.TabIndex = 3;
            chkRecovery.CheckedChanged += new System.EventHandler(chkRecovery_CheckedChanged);
            // chkConcentrate
            chkConcentrate.Location = new System.Drawing.Point(127, 74);
            chkConcentrate.Margin = new Padding(2);
            chkConcentrate.Name = "chkConcentrate";
            chkConcentrate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            chkConcentrate.Properties.Appearance.Options.UseFont = true;
            chkConcentrate.Properties.Caption = "";
            chkConcentrate.Size = new System.Drawing.Size(18, 19);
            chkConcentrate.TabIndex = 2;
            chkConcentrate.CheckedChanged += new System.EventHandler(chkConcentrate_CheckedChanged);
            // chkPermeate
            chkPermeate.Location = new System.Drawing.Point(127, 45);
            chkPermeate.Margin = new Padding(2);
            chkPermeate.Name = "chkPermeate";
            chkPermeate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            chkPermeate.Properties.Appearance.Options.UseFont = true;
            chkPermeate.Properties.Caption = "";
            chkPermeate.Size = new System.Drawing.Size(18, 19);
            chkPermeate.TabIndex = 0;
            chkPermeate.CheckedChanged += new System.EventHandler(chkPermeate_CheckedChanged);
            // chkFeed
            chkFeed.Location = new System.Drawing.Point(127, 16);
            chkFeed.Margin = new Padding(2);
            chkFeed.Name = "chkFeed";
            chkFeed.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            chkFeed.Properties.Appearance.Options.UseFont = true;
            chkFeed.Properties.Caption = "";
            chkFeed.Size = new System.Drawing.Size(18, 19);
            chkFeed.TabIndex = 1;
            chkFeed.CheckedChanged += new System.EventHandler(chkFeed_CheckedChanged);
            // L13_permeateflow
            L13_permeateflow.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L13_permeateflow.Appearance.Options.UseFont = true;
            L13_permeateflow.Location = new System.Drawing.Point(16, 47);
            L13_permeateflow.Margin = new Padding(2);
            L13_permeateflow.Name = "L13_permeateflow";
            L13_permeateflow.Size = new System.Drawing.Size(79, 15);
            L13_permeateflow.TabIndex = 240;
            L13_permeateflow.Text = "Permeate flow ";
            // txt_Permeate_1
            txt_Permeate_1.Location = new System.Drawing.Point(148, 43);
            txt_Permeate_1.Margin = new Padding(2);
            txt_Permeate_1.Name = "txt_Permeate_1";
            txt_Permeate_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            txt_Permeate_1.Properties.Appearance.Options.UseFont = true;
            txt_Permeate_1.Properties.DisplayFormat.FormatString = "0.##";
            txt_Permeate_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Permeate_1.Properties.EditFormat.FormatString = "f";
            txt_Permeate_1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Permeate_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txt_Permeate_1.Size = new System.Drawing.Size(53, 22);
            txt_Permeate_1.TabIndex = 0;
            txt_Permeate_1.Leave += new System.EventHandler(txt_Permeate_1_Leave);
            txt_Permeate_1.MouseUp += new MouseEventHandler(txtSinglePermeate_MouseUp);
            // lbl_unitFlow3
            lbl_unitFlow3.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            lbl_unitFlow3.Appearance.Options.UseFont = true;
            lbl_unitFlow3.Location = new System.Drawing.Point(205, 76);
            lbl_unitFlow3.Margin = new Padding(2);
            lbl_unitFlow3.Name = "lbl_unitFlow3";
            lbl_unitFlow3.Size = new System.Drawing.Size(33, 15);
            lbl_unitFlow3.TabIndex = 244;
            lbl_unitFlow3.Text = "m3/hr";
            // txt_Feed_1
            txt_Feed_1.Location = new System.Drawing.Point(148, 14);
            txt_Feed_1.Margin = new Padding(2);
            txt_Feed_1.Name = "txt_Feed_1";
            txt_Feed_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            txt_Feed_1.Properties.Appearance.Options.UseFont = true;
            txt_Feed_1.Properties.DisplayFormat.FormatString = "0.##";
            txt_Feed_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Feed_1.Properties.EditFormat.FormatString = "f";
            txt_Feed_1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Feed_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txt_Feed_1.Size = new System.Drawing.Size(53, 22);
            txt_Feed_1.TabIndex = 1;
            txt_Feed_1.Leave += new System.EventHandler(txt_Feed_1_Leave);
            txt_Feed_1.MouseUp += new MouseEventHandler(txtSinglePermeate_MouseUp);
            // L15_concentrateflow
            L15_concentrateflow.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L15_concentrateflow.Appearance.Options.UseFont = true;
            L15_concentrateflow.Location = new System.Drawing.Point(16, 76);
            L15_concentrateflow.Margin = new Padding(2);
            L15_concentrateflow.Name = "L15_concentrateflow";
            L15_concentrateflow.Size = new System.Drawing.Size(94, 15);
            L15_concentrateflow.TabIndex = 249;
            L15_concentrateflow.Text = "Concentrate flow ";
            // labelControl79
            labelControl79.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            labelControl79.Appearance.Options.UseFont = true;
            labelControl79.Location = new System.Drawing.Point(205, 106);
            labelControl79.Margin = new Padding(2);
            labelControl79.Name = "labelControl79";
            labelControl79.Size = new System.Drawing.Size(10, 15);
            labelControl79.TabIndex = 243;
            labelControl79.Text = "%";
            // txt_Conc_1
            txt_Conc_1.Location = new System.Drawing.Point(148, 72);
            txt_Conc_1.Margin = new Padding(2);
            txt_Conc_1.Name = "txt_Conc_1";
            txt_Conc_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            txt_Conc_1.Properties.Appearance.Options.UseFont = true;
            txt_Conc_1.Properties.DisplayFormat.FormatString = "0.##";
            txt_Conc_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Conc_1.Properties.EditFormat.FormatString = "f";
            txt_Conc_1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Conc_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txt_Conc_1.Size = new System.Drawing.Size(53, 22);
            txt_Conc_1.TabIndex = 2;
            txt_Conc_1.Leave += new System.EventHandler(txt_Conc_1_Leave);
            txt_Conc_1.MouseUp += new MouseEventHandler(txtSinglePermeate_MouseUp);
            // L14_feedflow
            L14_feedflow.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L14_feedflow.Appearance.Options.UseFont = true;
            L14_feedflow.Location = new System.Drawing.Point(16, 18);
            L14_feedflow.Margin = new Padding(2);
            L14_feedflow.Name = "L14_feedflow";
            L14_feedflow.Size = new System.Drawing.Size(54, 15);
            L14_feedflow.TabIndex = 246;
            L14_feedflow.Text = "Feed flow ";
            // L16_recovery
            L16_recovery.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L16_recovery.Appearance.Options.UseFont = true;
            L16_recovery.Location = new System.Drawing.Point(16, 106);
            L16_recovery.Margin = new Padding(2);
            L16_recovery.Name = "L16_recovery";
            L16_recovery.Size = new System.Drawing.Size(51, 15);
            L16_recovery.TabIndex = 248;
            L16_recovery.Text = "Recovery ";
            // lbl_unitFlow1
            lbl_unitFlow1.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            lbl_unitFlow1.Appearance.Options.UseFont = true;
            lbl_unitFlow1.Location = new System.Drawing.Point(205, 47);
            lbl_unitFlow1.Margin = new Padding(2);
            lbl_unitFlow1.Name = "lbl_unitFlow1";
            lbl_unitFlow1.Size = new System.Drawing.Size(33, 15);
            lbl_unitFlow1.TabIndex = 241;
            lbl_unitFlow1.Text = "m3/hr";
            // txt_Rec_1
            txt_Rec_1.Location = new System.Drawing.Point(148, 102);
            txt_Rec_1.Margin = new Padding(2);
            txt_Rec_1.Name = "txt_Rec_1";
            txt_Rec_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            txt_Rec_1.Properties.Appearance.Options.UseFont = true;
            txt_Rec_1.Properties.DisplayFormat.FormatString = "0.##";
            txt_Rec_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Rec_1.Properties.EditFormat.FormatString = "f";
            txt_Rec_1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_Rec_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txt_Rec_1.Size = new System.Drawing.Size(53, 22);
            txt_Rec_1.TabIndex = 3;
            txt_Rec_1.Leave += new System.EventHandler(txt_Rec_1_Leave);
            txt_Rec_1.MouseUp += new MouseEventHandler(txtSinglePermeate_MouseUp);
            // lbl_unitFlow2
            lbl_unitFlow2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            lbl_unitFlow2.Appearance.Options.UseFont = true;
            lbl_unitFlow2.Location = new System.Drawing.Point(205, 18);
            lbl_unitFlow2.Margin = new Padding(2);
            lbl_unitFlow2.Name = "lbl_unitFlow2";
            lbl_unitFlow2.Size = new System.Drawing.Size(33, 15);
            lbl_unitFlow2.TabIndex = 245;
            lbl_unitFlow2.Text = "m3/hr";
            // panel7
            panel7.BackColor = System.Drawing.Color.LightGray;
            panel7.Controls.Add(L02_R1_singlepass);
            panel7.Dock = DockStyle.Top;
            panel7.Location = new System.Drawing.Point(0, 0);
            panel7.Margin = new Padding(2);
            panel7.Name = "panel7";
            panel7.Size = new System.Drawing.Size(249, 21);
            panel7.TabIndex = 239;
            // L02_R1_singlepass
            L02_R1_singlepass.EditValue = true;
            L02_R1_singlepass.Location = new System.Drawing.Point(3, 2);
            L02_R1_singlepass.Margin = new Padding(2);
            L02_R1_singlepass.Name = "L02_R1_singlepass";
            L02_R1_singlepass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L02_R1_singlepass.Properties.Appearance.Options.UseFont = true;
            L02_R1_singlepass.Properties.Caption = "1st Pass";
            L02_R1_singlepass.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-1);
            L02_R1_singlepass.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            L02_R1_singlepass.Properties.RadioGroupIndex = 0;
            L02_R1_singlepass.Size = new System.Drawing.Size(67, 19);
            L02_R1_singlepass.TabIndex = 236;
            L02_R1_singlepass.CheckedChanged += new System.EventHandler(L02_R1_singlepass_CheckedChanged);
            L02_R1_singlepass.Click += new System.EventHandler(L02_R1_singlepass_Click);
            // panel13
            panel13.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            panel13.Controls.Add(L07_numberofstage);
            panel13.Controls.Add(txtDoublePassNumber);
            panel13.Enabled = false;
            panel13.Location = new System.Drawing.Point(286, 453);
            panel13.Margin = new Padding(2);
            panel13.Name = "panel13";
            panel13.Size = new System.Drawing.Size(229, 34);
            panel13.TabIndex = 257;
            panel13.Visible = false;
            // L07_numberofstage
            L07_numberofstage.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L07_numberofstage.Appearance.Options.UseFont = true;
            L07_numberofstage.Location = new System.Drawing.Point(9, 10);
            L07_numberofstage.Margin = new Padding(2);
            L07_numberofstage.Name = "L07_numberofstage";
            L07_numberofstage.Size = new System.Drawing.Size(100, 11);
            L07_numberofstage.TabIndex = 191;
            L07_numberofstage.Text = "2nd Pass Stage Number";
            // txtDoublePassNumber
            txtDoublePassNumber.Location = new System.Drawing.Point(111, 9);
            txtDoublePassNumber.Margin = new Padding(2);
            txtDoublePassNumber.Name = "txtDoublePassNumber";
            txtDoublePassNumber.Size = new System.Drawing.Size(49, 20);
            txtDoublePassNumber.TabIndex = 9;
            txtDoublePassNumber.MouseUp += new MouseEventHandler(txtSinglePermeate_MouseUp);
            // panel9
            panel9.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            panel9.Controls.Add(L06_numberofstage);
            panel9.Controls.Add(txtSinglePassNumber);
            panel9.Location = new System.Drawing.Point(55, 453);
            panel9.Margin = new Padding(2);
            panel9.Name = "panel9";
            panel9.Size = new System.Drawing.Size(229, 34);
            panel9.TabIndex = 187;
            panel9.Visible = false;
            // L06_numberofstage
            L06_numberofstage.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L06_numberofstage.Appearance.Options.UseFont = true;
            L06_numberofstage.Location = new System.Drawing.Point(9, 10);
            L06_numberofstage.Margin = new Padding(2);
            L06_numberofstage.Name = "L06_numberofstage";
            L06_numberofstage.Size = new System.Drawing.Size(97, 11);
            L06_numberofstage.TabIndex = 191;
            L06_numberofstage.Text = "1st Pass Stage Number";
            // txtSinglePassNumber
            txtSinglePassNumber.Location = new System.Drawing.Point(111, 9);
            txtSinglePassNumber.Margin = new Padding(2);
            txtSinglePassNumber.Name = "txtSinglePassNumber";
            txtSinglePassNumber.Size = new System.Drawing.Size(49, 20);
            txtSinglePassNumber.TabIndex = 8;
            txtSinglePassNumber.MouseUp += new MouseEventHandler(txtSinglePermeate_MouseUp);
            // L01_systemconfiguration
            L01_systemconfiguration.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            L01_systemconfiguration.Appearance.Options.UseFont = true;
            L01_systemconfiguration.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            L01_systemconfiguration.Location = new System.Drawing.Point(7, 14);
            L01_systemconfiguration.Margin = new Padding(2);
            L01_systemconfiguration.Name = "L01_systemconfiguration";
            L01_systemconfiguration.Size = new System.Drawing.Size(94, 12);
            L01_systemconfiguration.TabIndex = 184;
            L01_systemconfiguration.Text = "System Configuration";
            // ucWizardStep5_Congifuration
            Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            Appearance.Options.UseFont = true;
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(panel6);
            Controls.Add(panelControl1);
            Margin = new Padding(2);
            Name = "ucWizardStep5_Congifuration";
            Size = new System.Drawing.Size(719, 583);
            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txt_Feed_2.Properties).EndInit();
            panel18.ResumeLayout(false);
            panel18.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txtOverallRecovery.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtFinalFlowRate.Properties).EndInit();
            panelDouble.ResumeLayout(false);
            panel11.ResumeLayout(false);
            panel11.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)chkRecovery2.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkPermeate2.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkDirect.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txt_Permeate_2.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txt_Rec_2.Properties).EndInit();
            panel12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)L02_R2_doublepass.Properties).EndInit();
            panelSingle.ResumeLayout(false);
            panel8.ResumeLayout(false);
            panel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)chkRecovery.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkConcentrate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkPermeate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkFeed.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txt_Permeate_1.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txt_Feed_1.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txt_Conc_1.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txt_Rec_1.Properties).EndInit();
            panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)L02_R1_singlepass.Properties).EndInit();
            panel13.ResumeLayout(false);
            panel13.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txtDoublePassNumber.Properties).EndInit();
            panel9.ResumeLayout(false);
            panel9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txtSinglePassNumber.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
