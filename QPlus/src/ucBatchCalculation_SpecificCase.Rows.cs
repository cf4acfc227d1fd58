/*
 * Part of a DevExpress-based WinForms user control that turns seven fixed rows of input editors
 * into batch-calculation rows and fills in downstream pass flows as the user edits. getRows reads
 * every editor of rows 1 to 7 into QPlusLib.BatckCalculationOneRow objects. Leaving a row's
 * first-pass flow editor runs Calculate. Calculate chains QPlusLib.Q_Functions.Flowrate through
 * pass 2 and pass 3, using the settings in _project (nowUnit, passList, DesignCondition), and
 * writes the results into that row's second- and third-pass flow editors. Both methods depend on
 * the designer-created editor fields and on _project being set before they run.
 */
using System;
using System.Collections.Generic;

namespace QPlus
{
    public partial class ucBatchCalculation_SpecificCase : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Returns exactly seven rows, in editor order 1 to 7. Numeric fields come from
        /// double.Parse on EditValue.ToString() with the current culture, so one empty, null or
        /// non-numeric editor throws and no list is returned. Values are stored exactly as typed,
        /// with no unit conversion.
        /// </summary>
        internal System.Collections.Generic.List<QPlusLib.BatckCalculationOneRow> getRows()
        {
            System.Collections.Generic.List<QPlusLib.BatckCalculationOneRow> rows = new System.Collections.Generic.List<QPlusLib.BatckCalculationOneRow>();
            // One variable is reused, but each block assigns a fresh instance before filling it,
            // so the list holds seven distinct objects.
            QPlusLib.BatckCalculationOneRow row;

            row = new QPlusLib.BatckCalculationOneRow();
            row.FeedTemperature = double.Parse(txt_temp1.EditValue.ToString());
            row.FeedpH = double.Parse(this.txt_pH1.EditValue.ToString());
            // TDS is kept as the combo box text rather than parsed, so an empty selection gives an
            // empty string instead of an exception.
            row.FeedTDS = this.cb_TDS1.Text;
            row.MembraneAge_1stPass = double.Parse(this.txt_membraneAge1_1pass.EditValue.ToString());
            row.MembraneAge_2ndPass = double.Parse(this.txt_membraneAge1_2pass.EditValue.ToString());
            row.MembraneAge_3rdPass = double.Parse(this.txt_membraneAge1_3pass.EditValue.ToString());
            row.MembraneAge_1stPassBrine = double.Parse(this.txt_membraneAge1_1passBrine.EditValue.ToString());
            row.FlowParameter_1stPass = double.Parse(this.txt_flowParameter1_1pass.EditValue.ToString());
            row.FlowParameter_2ndPass = double.Parse(this.txt_flowParameter1_2pass.EditValue.ToString());
            row.FlowParameter_3rdPass = double.Parse(this.txt_flowParameter1_3pass.EditValue.ToString());
            row.FlowParameter_1stPassBrine = double.Parse(this.txt_flowParameter1_1passBrine.EditValue.ToString());
            rows.Add(row);

            // Row 2 repeats the row 1 field mapping with editors numbered 2, and rows 3 to 7 do
            // the same. Adding a field to the row type means editing all seven blocks.
            row = new QPlusLib.BatckCalculationOneRow();
            row.FeedTemperature = double.Parse(txt_temp2.EditValue.ToString());
            row.FeedpH = double.Parse(this.txt_pH2.EditValue.ToString());
            row.FeedTDS = this.cb_TDS2.Text;
            row.MembraneAge_1stPass = double.Parse(this.txt_membraneAge2_1pass.EditValue.ToString());
            row.MembraneAge_2ndPass = double.Parse(this.txt_membraneAge2_2pass.EditValue.ToString());
            row.MembraneAge_3rdPass = double.Parse(this.txt_membraneAge2_3pass.EditValue.ToString());
            row.MembraneAge_1stPassBrine = double.Parse(this.txt_membraneAge2_1passBrine.EditValue.ToString());
            row.FlowParameter_1stPass = double.Parse(this.txt_flowParameter2_1pass.EditValue.ToString());
            row.FlowParameter_2ndPass = double.Parse(this.txt_flowParameter2_2pass.EditValue.ToString());
            row.FlowParameter_3rdPass = double.Parse(this.txt_flowParameter2_3pass.EditValue.ToString());
            row.FlowParameter_1stPassBrine = double.Parse(this.txt_flowParameter2_1passBrine.EditValue.ToString());
            rows.Add(row);

            row = new QPlusLib.BatckCalculationOneRow();
            row.FeedTemperature = double.Parse(txt_temp3.EditValue.ToString());
            row.FeedpH = double.Parse(this.txt_pH3.EditValue.ToString());
            row.FeedTDS = this.cb_TDS3.Text;
            row.MembraneAge_1stPass = double.Parse(this.txt_membraneAge3_1pass.EditValue.ToString());
            row.MembraneAge_2ndPass = double.Parse(this.txt_membraneAge3_2pass.EditValue.ToString());
            row.MembraneAge_3rdPass = double.Parse(this.txt_membraneAge3_3pass.EditValue.ToString());
            row.MembraneAge_1stPassBrine = double.Parse(this.txt_membraneAge3_1passBrine.EditValue.ToString());
            row.FlowParameter_1stPass = double.Parse(this.txt_flowParameter3_1pass.EditValue.ToString());
            row.FlowParameter_2ndPass = double.Parse(this.txt_flowParameter3_2pass.EditValue.ToString());
            row.FlowParameter_3rdPass = double.Parse(this.txt_flowParameter3_3pass.EditValue.ToString());
            row.FlowParameter_1stPassBrine = double.Parse(this.txt_flowParameter3_1passBrine.EditValue.ToString());
            rows.Add(row);

            row = new QPlusLib.BatckCalculationOneRow();
            row.FeedTemperature = double.Parse(txt_temp4.EditValue.ToString());
            row.FeedpH = double.Parse(this.txt_pH4.EditValue.ToString());
            row.FeedTDS = this.cb_TDS4.Text;
            row.MembraneAge_1stPass = double.Parse(this.txt_membraneAge4_1pass.EditValue.ToString());
            row.MembraneAge_2ndPass = double.Parse(this.txt_membraneAge4_2pass.EditValue.ToString());
            row.MembraneAge_3rdPass = double.Parse(this.txt_membraneAge4_3pass.EditValue.ToString());
            row.MembraneAge_1stPassBrine = double.Parse(this.txt_membraneAge4_1passBrine.EditValue.ToString());
            row.FlowParameter_1stPass = double.Parse(this.txt_flowParameter4_1pass.EditValue.ToString());
            row.FlowParameter_2ndPass = double.Parse(this.txt_flowParameter4_2pass.EditValue.ToString());
            row.FlowParameter_3rdPass = double.Parse(this.txt_flowParameter4_3pass.EditValue.ToString());
            row.FlowParameter_1stPassBrine = double.Parse(this.txt_flowParameter4_1passBrine.EditValue.ToString());
            rows.Add(row);

            row = new QPlusLib.BatckCalculationOneRow();
            row.FeedTemperature = double.Parse(txt_temp5.EditValue.ToString());
            row.FeedpH = double.Parse(this.txt_pH5.EditValue.ToString());
            row.FeedTDS = this.cb_TDS5.Text;
            row.MembraneAge_1stPass = double.Parse(this.txt_membraneAge5_1pass.EditValue.ToString());
            row.MembraneAge_2ndPass = double.Parse(this.txt_membraneAge5_2pass.EditValue.ToString());
            row.MembraneAge_3rdPass = double.Parse(this.txt_membraneAge5_3pass.EditValue.ToString());
            row.MembraneAge_1stPassBrine = double.Parse(this.txt_membraneAge5_1passBrine.EditValue.ToString());
            row.FlowParameter_1stPass = double.Parse(this.txt_flowParameter5_1pass.EditValue.ToString());
            row.FlowParameter_2ndPass = double.Parse(this.txt_flowParameter5_2pass.EditValue.ToString());
            row.FlowParameter_3rdPass = double.Parse(this.txt_flowParameter5_3pass.EditValue.ToString());
            row.FlowParameter_1stPassBrine = double.Parse(this.txt_flowParameter5_1passBrine.EditValue.ToString());
            rows.Add(row);

            row = new QPlusLib.BatckCalculationOneRow();
            row.FeedTemperature = double.Parse(txt_temp6.EditValue.ToString());
            row.FeedpH = double.Parse(this.txt_pH6.EditValue.ToString());
            row.FeedTDS = this.cb_TDS6.Text;
            row.MembraneAge_1stPass = double.Parse(this.txt_membraneAge6_1pass.EditValue.ToString());
            row.MembraneAge_2ndPass = double.Parse(this.txt_membraneAge6_2pass.EditValue.ToString());
            row.MembraneAge_3rdPass = double.Parse(this.txt_membraneAge6_3pass.EditValue.ToString());
            row.MembraneAge_1stPassBrine = double.Parse(this.txt_membraneAge6_1passBrine.EditValue.ToString());
            row.FlowParameter_1stPass = double.Parse(this.txt_flowParameter6_1pass.EditValue.ToString());
            row.FlowParameter_2ndPass = double.Parse(this.txt_flowParameter6_2pass.EditValue.ToString());
            row.FlowParameter_3rdPass = double.Parse(this.txt_flowParameter6_3pass.EditValue.ToString());
            row.FlowParameter_1stPassBrine = double.Parse(this.txt_flowParameter6_1passBrine.EditValue.ToString());
            rows.Add(row);

            row = new QPlusLib.BatckCalculationOneRow();
            row.FeedTemperature = double.Parse(txt_temp7.EditValue.ToString());
            row.FeedpH = double.Parse(this.txt_pH7.EditValue.ToString());
            row.FeedTDS = this.cb_TDS7.Text;
            row.MembraneAge_1stPass = double.Parse(this.txt_membraneAge7_1pass.EditValue.ToString());
            row.MembraneAge_2ndPass = double.Parse(this.txt_membraneAge7_2pass.EditValue.ToString());
            row.MembraneAge_3rdPass = double.Parse(this.txt_membraneAge7_3pass.EditValue.ToString());
            row.MembraneAge_1stPassBrine = double.Parse(this.txt_membraneAge7_1passBrine.EditValue.ToString());
            row.FlowParameter_1stPass = double.Parse(this.txt_flowParameter7_1pass.EditValue.ToString());
            row.FlowParameter_2ndPass = double.Parse(this.txt_flowParameter7_2pass.EditValue.ToString());
            row.FlowParameter_3rdPass = double.Parse(this.txt_flowParameter7_3pass.EditValue.ToString());
            row.FlowParameter_1stPassBrine = double.Parse(this.txt_flowParameter7_1passBrine.EditValue.ToString());
            rows.Add(row);


            // Reached only when all 77 numeric editors parsed, so the list always has seven
            // entries here.
            return rows;
        }

        /// <summary>
        /// Selecting the whole text on mouse-up lets a click replace the value instead of placing a
        /// caret. This assumes the handler is attached only to TextEdit controls.
        /// </summary>
        private void textEdit41_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }

        /// <summary>
        /// Same select-all behaviour as textEdit41_MouseUp, wired to other editors.
        /// </summary>
        private void textEdit49_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }

        /// <summary>
        /// t1 is the first-pass flow a row's user typed, and t2 and t3 receive the computed second-
        /// and third-pass flows. Each enabled pass feeds the previous result into Flowrate with the
        /// pass's fixed settings. A disabled pass leaves its editor unchanged. passList must have
        /// at least three entries.
        /// </summary>
        private void Calculate(DevExpress.XtraEditors.TextEdit t1, DevExpress.XtraEditors.TextEdit t2, DevExpress.XtraEditors.TextEdit t3)
        {

            // The typed flow is in the project's display unit and is converted to the storage unit
            // before any calculation. Every later computed flow stays in that unit until it is
            // shown.
            double pFlow = QPlusLib.Q_Conversion.flowChangeForSave(double.Parse(t1.EditValue.ToString()), this._project.nowUnit.Flow);//permeateFlow
            double pQ = 0;//permeate Q flux
            double pReco = 0; //permeate Recovery
            double pConc = 0; //permeate Concentrate flow
            double pSold = 0;//permeate Solution flow
            // Flowrate takes all four values by reference. After this call pFlow, pReco and pConc
            // hold what it computed, and they carry into the pass 2 and pass 3 steps unless a
            // design flag replaces them.
            QPlusLib.Q_Functions.Flowrate(ref pFlow, ref pReco, ref pQ, ref pConc); //permeate Flow, Recovery, Q, Concentrate

            //2 pass
            if (this._project.passList[1].usePass)
            {
                // Pass 1's permeate flow becomes the feed (solution) flow of pass 2.
                pSold = pFlow;//feed SolutionFlow

                // Each flag fixes one value from the stored pass 2 settings. Any value whose flag
                // is off keeps the result from the previous Flowrate call, which Flowrate then
                // works with.
                if (this._project.DesignCondition.usePermeate2)
                {
                    pFlow = this._project.passList[1].PermeateFlow;
                }
                if (this._project.DesignCondition.useRecovery2)
                {
                    pReco = this._project.passList[1].Recovery;
                }
                if (this._project.DesignCondition.useConcentrate2)
                {
                    pConc = this._project.passList[1].ConcentrateFlow;
                }
                // In this call the third slot holds the solution flow, not the Q flux used in the
                // first call.
                QPlusLib.Q_Functions.Flowrate(ref pFlow, ref pReco, ref pSold, ref pConc); //permeate Flow, Recovery, SolutionFlow, Concentrate

                // pFlow is converted back from the stored unit to the project's flow unit before
                // it is shown.
                t2.EditValue = pFlow / QPlusLib.Q_Conversion.flowChangeForSave(1, this._project.nowUnit.Flow);
            }

            //3 pass
            if (this._project.passList[2].usePass)
            {
                // If pass 2 ran, this is pass 2's permeate flow. If pass 2 is disabled, pFlow is
                // still the pass 1 result, so pass 3 is fed from pass 1 directly. pReco and pConc
                // likewise carry over from whichever call ran last.
                double qSold = pFlow;//Pass2 Permeate Flow = Pass3 Solution Flow
                if (this._project.DesignCondition.usePermeate3)
                {
                    pFlow = this._project.passList[2].PermeateFlow;
                }
                if (this._project.DesignCondition.useRecovery3)
                {
                    pReco = this._project.passList[2].Recovery;
                }
                if (this._project.DesignCondition.useConcentrate3)
                {
                    pConc = this._project.passList[2].ConcentrateFlow;
                }

                // A separate local, qSold, is used as the solution flow, so pSold from pass 2 is
                // not touched.
                QPlusLib.Q_Functions.Flowrate(ref pFlow, ref pReco, ref qSold, ref pConc); //permeate Flow, Recovery, SolutionFlow, Concentrate

                // Uses the same display-unit conversion as the pass 2 result.
                t3.EditValue = pFlow / QPlusLib.Q_Conversion.flowChangeForSave(1, this._project.nowUnit.Flow);
            }
        }
        /// <summary>
        /// Only leaving the first-pass flow editor triggers recalculation. Each row's handler
        /// passes its own three editors, so row n updates only editors numbered n.
        /// </summary>
        private void txt_flowParameter1_1pass_Leave(object sender, System.EventArgs e)
        {
            Calculate(this.txt_flowParameter1_1pass, this.txt_flowParameter1_2pass, this.txt_flowParameter1_3pass);
        }

        /// <summary>
        /// Row 2 version of the first-pass Leave handler.
        /// </summary>
        private void txt_flowParameter2_1pass_Leave(object sender, System.EventArgs e)
        {
            Calculate(this.txt_flowParameter2_1pass, this.txt_flowParameter2_2pass, this.txt_flowParameter2_3pass);
        }

        /// <summary>
        /// Row 3 version of the first-pass Leave handler.
        /// </summary>
        private void txt_flowParameter3_1pass_Leave(object sender, System.EventArgs e)
        {
            Calculate(this.txt_flowParameter3_1pass, this.txt_flowParameter3_2pass, this.txt_flowParameter3_3pass);
        }

        /// <summary>
        /// Row 4 version of the first-pass Leave handler.
        /// </summary>
        private void txt_flowParameter4_1pass_Leave(object sender, System.EventArgs e)
        {
            Calculate(this.txt_flowParameter4_1pass, this.txt_flowParameter4_2pass, this.txt_flowParameter4_3pass);
        }

        /// <summary>
        /// Row 5 version of the first-pass Leave handler.
        /// </summary>
        private void txt_flowParameter5_1pass_Leave(object sender, System.EventArgs e)
        {
            Calculate(this.txt_flowParameter5_1pass, this.txt_flowParameter5_2pass, this.txt_flowParameter5_3pass);
        }

        /// <summary>
        /// Row 6 version of the first-pass Leave handler.
        /// </summary>
        private void txt_flowParameter6_1pass_Leave(object sender, System.EventArgs e)
        {
            Calculate(this.txt_flowParameter6_1pass, this.txt_flowParameter6_2pass, this.txt_flowParameter6_3pass);
        }

        /// <summary>
        /// Row 7 version of the first-pass Leave handler.
        /// </summary>
        private void txt_flowParameter7_1pass_Leave(object sender, System.EventArgs e)
        {
            Calculate(this.txt_flowParameter7_1pass, this.txt_flowParameter7_2pass, this.txt_flowParameter7_3pass);
        }

        /// <summary>
        /// Changing the TDS selection starts no calculation. The combo text is read only when
        /// getRows runs.
        /// </summary>
        private void cb_TDS1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same as row 1: changing row 2's TDS selection has no effect until getRows reads it.
        /// </summary>
        private void cb_TDS2_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when the designer created no components, so the check avoids
            // disposing nothing. Managed components are released only on an explicit dispose, not
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base control is disposed in either case, so its handle and child controls are
            // released even when components is null.
            base.Dispose(disposing);
        }
    }
}
