/*
 * Copies a project's seven batch-calculation specific cases into the numbered editors of this
 * control. setProject stores the project and rebuilds the seven TDS combo boxes through
 * loadProductListToCombobox and setFeedTDScombobox. It enables the second- and third-pass
 * membrane-age boxes only for passes in use, then writes each case's temperature, pH, TDS choice,
 * membrane ages and flow parameters into its editors, converting units on the way. It finishes by
 * calling Calculate once per case with that case's three pass flow editors. The order is required:
 * _project must be set before the combo boxes are filled, and they must be filled before a case's
 * TDS can be looked up in them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QPlusLib;
using System.Web.UI.WebControls;
using GemBox.Spreadsheet;
using Newtonsoft.Json;
using DevExpress.Utils;

namespace QPlus
{
    public partial class ucBatchCalculation_SpecificCase : UserControl
    {
        /// <summary>
        /// The project reference is stored, not copied field by field, so the editors show the same
        /// Project object the caller holds. The case array must have at least seven entries and
        /// passList at least three, or an index error is thrown part way through, leaving the
        /// editors half filled.
        /// </summary>
        internal void setProject(ref Project project)
        {
            _project = project;
            // This runs right after _project is set because setFeedTDScombobox reads
            // this._project; calling it earlier would build the lists from the previous project,
            // or fail inside its try block if none was set.
            this.loadProductListToCombobox();

            // 2패스, 3패스 멤브레인 에이지는 해당 패스 사용시에만 입력 가능
            this.txt_membraneAge1_2pass.Enabled = false;
            this.txt_membraneAge2_2pass.Enabled = false;
            this.txt_membraneAge3_2pass.Enabled = false;
            this.txt_membraneAge4_2pass.Enabled = false;
            this.txt_membraneAge5_2pass.Enabled = false;
            this.txt_membraneAge6_2pass.Enabled = false;
            this.txt_membraneAge7_2pass.Enabled = false;
            this.txt_membraneAge1_3pass.Enabled = false;
            this.txt_membraneAge2_3pass.Enabled = false;
            this.txt_membraneAge3_3pass.Enabled = false;
            this.txt_membraneAge4_3pass.Enabled = false;
            this.txt_membraneAge5_3pass.Enabled = false;
            this.txt_membraneAge6_3pass.Enabled = false;
            this.txt_membraneAge7_3pass.Enabled = false;
            // All fourteen boxes are first disabled and then re-enabled per pass. Without that
            // first step, a box enabled for an earlier project would stay editable for a project
            // that does not use that pass. passList index 1 is the second pass and index 2 the
            // third.
            if (_project.passList[1].usePass)
            {
                this.txt_membraneAge1_2pass.Enabled = true;
                this.txt_membraneAge2_2pass.Enabled = true;
                this.txt_membraneAge3_2pass.Enabled = true;
                this.txt_membraneAge4_2pass.Enabled = true;
                this.txt_membraneAge5_2pass.Enabled = true;
                this.txt_membraneAge6_2pass.Enabled = true;
                this.txt_membraneAge7_2pass.Enabled = true;
            }
            if (_project.passList[2].usePass)
            {
                this.txt_membraneAge1_3pass.Enabled = true;
                this.txt_membraneAge2_3pass.Enabled = true;
                this.txt_membraneAge3_3pass.Enabled = true;
                this.txt_membraneAge4_3pass.Enabled = true;
                this.txt_membraneAge5_3pass.Enabled = true;
                this.txt_membraneAge6_3pass.Enabled = true;
                this.txt_membraneAge7_3pass.Enabled = true;
            }

            // FeedTemperature is held in Celsius: Metric shows it as stored, and any other unit
            // shows it after CtoF. The same branch repeats for every case.
            if (_project.nowUnit.temperature == TempType.Metric)
            {
                this.txt_temp1.EditValue = _project.batchCalculation.SpecificCase[0].FeedTemperature;
            }
            else//Imperial
            {
                this.txt_temp1.EditValue = Q_Conversion.CtoF(_project.batchCalculation.SpecificCase[0].FeedTemperature);
            }
            // Case 1 gives the editor its pH as text through ToString, as cases 6 and 7 do; cases
            // 2 to 5 give the value itself.
            this.txt_pH1.EditValue = _project.batchCalculation.SpecificCase[0].FeedpH.ToString();

            // The counter starts at -1 and is raised before each comparison, so the first item
            // gets index 0, which matches SelectedIndex. For example, with water types A and B and
            // FeedTDS equal to B, the items are "< Select >" (0), A (1) and B (2), so index 2 is
            // selected. Matching uses the item's display text, the water type name, not its number
            // value. If nothing matches, the selection made in setFeedTDScombobox stays.
            int tdsIndex1 = -1;
            // Every item can be cast to ListItem because setFeedTDScombobox cleared the list and
            // added only ListItem objects just before this.
            foreach (ListItem iitem in this.cb_TDS1.Properties.Items)
            {
                tdsIndex1++;
                if (iitem.Text == _project.batchCalculation.SpecificCase[0].FeedTDS)
                {
                    this.cb_TDS1.SelectedIndex = tdsIndex1;
                    break;
                }
            }

            // Membrane ages go in without any unit conversion. The 2pass and 3pass editors get
            // their values even when they were disabled above, so the stored numbers stay visible
            // but cannot be edited.
            this.txt_membraneAge1_1pass.EditValue = _project.batchCalculation.SpecificCase[0].MembraneAge_1stPass;
            this.txt_membraneAge1_2pass.EditValue = _project.batchCalculation.SpecificCase[0].MembraneAge_2ndPass;
            this.txt_membraneAge1_3pass.EditValue = _project.batchCalculation.SpecificCase[0].MembraneAge_3rdPass;
            this.txt_membraneAge1_1passBrine.EditValue = _project.batchCalculation.SpecificCase[0].MembraneAge_1stPassBrine;
            // Stored flows are converted into the project's current flow unit for display through
            // flowChangeForPrint. The brine flow gets the same treatment but is not passed to
            // Calculate at the end.
            this.txt_flowParameter1_1pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[0].FlowParameter_1stPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter1_2pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[0].FlowParameter_2ndPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter1_3pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[0].FlowParameter_3rdPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter1_1passBrine.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[0].FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);

            // Each later block repeats the same steps: case index k fills the editors numbered k +
            // 1, so index 1 here fills txt_temp2, cb_TDS2 and the editors named with a 2.
            if (_project.nowUnit.temperature == TempType.Metric)
            {
                this.txt_temp2.EditValue = _project.batchCalculation.SpecificCase[1].FeedTemperature;
            }
            else//Imperial
            {
                this.txt_temp2.EditValue = Q_Conversion.CtoF(_project.batchCalculation.SpecificCase[1].FeedTemperature);
            }
            // The pH value itself is handed to the editor here, without ToString.
            this.txt_pH2.EditValue = _project.batchCalculation.SpecificCase[1].FeedpH;
            int tdsIndex2 = -1;
            foreach (ListItem iitem in this.cb_TDS2.Properties.Items)
            {
                tdsIndex2++;
                // As in case 1, FeedTDS is compared with item text, and the loop stops at the
                // first match, so a duplicate water type name resolves to the earlier entry here.
                if (iitem.Text == _project.batchCalculation.SpecificCase[1].FeedTDS)
                {
                    this.cb_TDS2.SelectedIndex = tdsIndex2;
                    break;
                }
            }

            this.txt_membraneAge2_1pass.EditValue = _project.batchCalculation.SpecificCase[1].MembraneAge_1stPass;
            this.txt_membraneAge2_2pass.EditValue = _project.batchCalculation.SpecificCase[1].MembraneAge_2ndPass;
            this.txt_membraneAge2_3pass.EditValue = _project.batchCalculation.SpecificCase[1].MembraneAge_3rdPass;
            this.txt_membraneAge2_1passBrine.EditValue = _project.batchCalculation.SpecificCase[1].MembraneAge_1stPassBrine;
            this.txt_flowParameter2_1pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[1].FlowParameter_1stPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter2_2pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[1].FlowParameter_2ndPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter2_3pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[1].FlowParameter_3rdPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter2_1passBrine.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[1].FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);

            // Case index 2 fills the editors numbered 3, with the same temperature, TDS, age and
            // flow steps.
            if (_project.nowUnit.temperature == TempType.Metric)
            {
                this.txt_temp3.EditValue = _project.batchCalculation.SpecificCase[2].FeedTemperature;
            }
            else//Imperial
            {
                this.txt_temp3.EditValue = Q_Conversion.CtoF(_project.batchCalculation.SpecificCase[2].FeedTemperature);
            }
            this.txt_pH3.EditValue = _project.batchCalculation.SpecificCase[2].FeedpH;
            int tdsIndex3 = -1;
            foreach (ListItem iitem in this.cb_TDS3.Properties.Items)
            {
                tdsIndex3++;
                if (iitem.Text == _project.batchCalculation.SpecificCase[2].FeedTDS)
                {
                    this.cb_TDS3.SelectedIndex = tdsIndex3;
                    break;
                }
            }

            this.txt_membraneAge3_1pass.EditValue = _project.batchCalculation.SpecificCase[2].MembraneAge_1stPass;
            this.txt_membraneAge3_2pass.EditValue = _project.batchCalculation.SpecificCase[2].MembraneAge_2ndPass;
            this.txt_membraneAge3_3pass.EditValue = _project.batchCalculation.SpecificCase[2].MembraneAge_3rdPass;
            this.txt_membraneAge3_1passBrine.EditValue = _project.batchCalculation.SpecificCase[2].MembraneAge_1stPassBrine;
            this.txt_flowParameter3_1pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[2].FlowParameter_1stPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter3_2pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[2].FlowParameter_2ndPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter3_3pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[2].FlowParameter_3rdPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter3_1passBrine.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[2].FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);

            // Case index 3 fills the editors numbered 4.
            if (_project.nowUnit.temperature == TempType.Metric)
            {
                this.txt_temp4.EditValue = _project.batchCalculation.SpecificCase[3].FeedTemperature;
            }
            else//Imperial
            {
                this.txt_temp4.EditValue = Q_Conversion.CtoF(_project.batchCalculation.SpecificCase[3].FeedTemperature);
            }
            this.txt_pH4.EditValue = _project.batchCalculation.SpecificCase[3].FeedpH;
            int tdsIndex4 = -1;
            foreach (ListItem iitem in this.cb_TDS4.Properties.Items)
            {
                tdsIndex4++;
                if (iitem.Text == _project.batchCalculation.SpecificCase[3].FeedTDS)
                {
                    this.cb_TDS4.SelectedIndex = tdsIndex4;
                    break;
                }
            }

            this.txt_membraneAge4_1pass.EditValue = _project.batchCalculation.SpecificCase[3].MembraneAge_1stPass;
            this.txt_membraneAge4_2pass.EditValue = _project.batchCalculation.SpecificCase[3].MembraneAge_2ndPass;
            this.txt_membraneAge4_3pass.EditValue = _project.batchCalculation.SpecificCase[3].MembraneAge_3rdPass;
            this.txt_membraneAge4_1passBrine.EditValue = _project.batchCalculation.SpecificCase[3].MembraneAge_1stPassBrine;
            this.txt_flowParameter4_1pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[3].FlowParameter_1stPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter4_2pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[3].FlowParameter_2ndPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter4_3pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[3].FlowParameter_3rdPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter4_1passBrine.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[3].FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);


            // Case index 4 fills the editors numbered 5.
            if (_project.nowUnit.temperature == TempType.Metric)
            {
                this.txt_temp5.EditValue = _project.batchCalculation.SpecificCase[4].FeedTemperature;
            }
            else//Imperial
            {
                this.txt_temp5.EditValue = Q_Conversion.CtoF(_project.batchCalculation.SpecificCase[4].FeedTemperature);
            }
            this.txt_pH5.EditValue = _project.batchCalculation.SpecificCase[4].FeedpH;
            int tdsIndex5 = -1;
            foreach (ListItem iitem in this.cb_TDS5.Properties.Items)
            {
                tdsIndex5++;
                if (iitem.Text == _project.batchCalculation.SpecificCase[4].FeedTDS)
                {
                    this.cb_TDS5.SelectedIndex = tdsIndex5;
                    break;
                }
            }

            this.txt_membraneAge5_1pass.EditValue = _project.batchCalculation.SpecificCase[4].MembraneAge_1stPass;
            this.txt_membraneAge5_2pass.EditValue = _project.batchCalculation.SpecificCase[4].MembraneAge_2ndPass;
            this.txt_membraneAge5_3pass.EditValue = _project.batchCalculation.SpecificCase[4].MembraneAge_3rdPass;
            this.txt_membraneAge5_1passBrine.EditValue = _project.batchCalculation.SpecificCase[4].MembraneAge_1stPassBrine;
            this.txt_flowParameter5_1pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[4].FlowParameter_1stPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter5_2pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[4].FlowParameter_2ndPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter5_3pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[4].FlowParameter_3rdPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter5_1passBrine.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[4].FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);


            // Case index 5 fills the editors numbered 6.
            if (_project.nowUnit.temperature == TempType.Metric)
            {
                this.txt_temp6.EditValue = _project.batchCalculation.SpecificCase[5].FeedTemperature;
            }
            else//Imperial
            {
                this.txt_temp6.EditValue = Q_Conversion.CtoF(_project.batchCalculation.SpecificCase[5].FeedTemperature);
            }
            // As in case 1, pH is turned into a string before it is shown.
            this.txt_pH6.EditValue = _project.batchCalculation.SpecificCase[5].FeedpH.ToString();
            int tdsIndex6 = -1;
            foreach (ListItem iitem in this.cb_TDS6.Properties.Items)
            {
                tdsIndex6++;
                if (iitem.Text == _project.batchCalculation.SpecificCase[5].FeedTDS)
                {
                    this.cb_TDS6.SelectedIndex = tdsIndex6;
                    break;
                }
            }

            this.txt_membraneAge6_1pass.EditValue = _project.batchCalculation.SpecificCase[5].MembraneAge_1stPass;
            this.txt_membraneAge6_2pass.EditValue = _project.batchCalculation.SpecificCase[5].MembraneAge_2ndPass;
            this.txt_membraneAge6_3pass.EditValue = _project.batchCalculation.SpecificCase[5].MembraneAge_3rdPass;
            this.txt_membraneAge6_1passBrine.EditValue = _project.batchCalculation.SpecificCase[5].MembraneAge_1stPassBrine;
            this.txt_flowParameter6_1pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[5].FlowParameter_1stPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter6_2pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[5].FlowParameter_2ndPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter6_3pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[5].FlowParameter_3rdPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter6_1passBrine.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[5].FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);


            // Case index 6, the last one read, fills the editors numbered 7.
            if (_project.nowUnit.temperature == TempType.Metric)
            {
                this.txt_temp7.EditValue = _project.batchCalculation.SpecificCase[6].FeedTemperature;
            }
            else//Imperial
            {
                this.txt_temp7.EditValue = Q_Conversion.CtoF(_project.batchCalculation.SpecificCase[6].FeedTemperature);
            }
            this.txt_pH7.EditValue = _project.batchCalculation.SpecificCase[6].FeedpH.ToString();
            int tdsIndex7 = -1;
            foreach (ListItem iitem in this.cb_TDS7.Properties.Items)
            {
                tdsIndex7++;
                if (iitem.Text == _project.batchCalculation.SpecificCase[6].FeedTDS)
                {
                    this.cb_TDS7.SelectedIndex = tdsIndex7;
                    break;
                }
            }

            // These 2pass and 3pass editors were disabled or enabled with the others at the top,
            // so their values show whether or not those passes are in use.
            this.txt_membraneAge7_1pass.EditValue = _project.batchCalculation.SpecificCase[6].MembraneAge_1stPass;
            this.txt_membraneAge7_2pass.EditValue = _project.batchCalculation.SpecificCase[6].MembraneAge_2ndPass;
            this.txt_membraneAge7_3pass.EditValue = _project.batchCalculation.SpecificCase[6].MembraneAge_3rdPass;
            this.txt_membraneAge7_1passBrine.EditValue = _project.batchCalculation.SpecificCase[6].MembraneAge_1stPassBrine;
            this.txt_flowParameter7_1pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[6].FlowParameter_1stPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter7_2pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[6].FlowParameter_2ndPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter7_3pass.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[6].FlowParameter_3rdPass, _project.nowUnit.Flow, false);
            this.txt_flowParameter7_1passBrine.EditValue = Q_Conversion.flowChangeForPrint(_project.batchCalculation.SpecificCase[6].FlowParameter_1stPassBrine, _project.nowUnit.Flow, false);


            // These calls come after all seven cases are filled, so each call gets editors that
            // already hold the converted flow values for its case. Only the first-, second- and
            // third-pass flow editors are passed; the brine flow editor is not.
            Calculate(this.txt_flowParameter1_1pass, this.txt_flowParameter1_2pass, this.txt_flowParameter1_3pass);
            Calculate(this.txt_flowParameter2_1pass, this.txt_flowParameter2_2pass, this.txt_flowParameter2_3pass);
            Calculate(this.txt_flowParameter3_1pass, this.txt_flowParameter3_2pass, this.txt_flowParameter3_3pass);
            Calculate(this.txt_flowParameter4_1pass, this.txt_flowParameter4_2pass, this.txt_flowParameter4_3pass);
            Calculate(this.txt_flowParameter5_1pass, this.txt_flowParameter5_2pass, this.txt_flowParameter5_3pass);
            Calculate(this.txt_flowParameter6_1pass, this.txt_flowParameter6_2pass, this.txt_flowParameter6_3pass);
            Calculate(this.txt_flowParameter7_1pass, this.txt_flowParameter7_2pass, this.txt_flowParameter7_3pass);


        }

        // Product List 불러오도록
        public void loadProductListToCombobox()
        {
            // Each of the seven combo boxes is rebuilt separately from the same water type list,
            // so all have the same items in the same order and item indexes mean the same thing in
            // each.
            this.setFeedTDScombobox(this.cb_TDS1);
            this.setFeedTDScombobox(this.cb_TDS2);
            this.setFeedTDScombobox(this.cb_TDS3);
            this.setFeedTDScombobox(this.cb_TDS4);
            this.setFeedTDScombobox(this.cb_TDS5);
            this.setFeedTDScombobox(this.cb_TDS6);
            this.setFeedTDScombobox(this.cb_TDS7);
        }

        /// <summary>
        /// The combo box is rebuilt from scratch: a "&lt; Select &gt;" item with an empty value at
        /// index 0, then one item per entry of editWaterTypeList in list order, shown by Name and
        /// valued by No. The item chosen here is only a default that the TDS lookup in setProject
        /// replaces when a case's FeedTDS matches.
        /// </summary>
        private void setFeedTDScombobox(DevExpress.XtraEditors.ComboBoxEdit comboName)
        {
            comboName.Properties.Items.Clear();
            // The placeholder holds index 0, so the first water type is at index 1. This is why
            // the fallback below selects 0 and why the lookup in setProject counts it.
            comboName.Properties.Items.Add(new ListItem("< Select >", string.Empty));
            Boolean matched = false;
            try
            {
                foreach (waterType WW in this._project.editWaterTypeList)
                {
                    comboName.Properties.Items.Add(new ListItem(WW.Name, WW.No.ToString()));
                    // The loop does not stop at a match, so if two water types share the feed
                    // water source's name, the later one ends up selected.
                    if ((this._project.FeedWaterSource.WaterType.Name) == (WW.Name))
                    {
                        // Count - 1 is the index of the item just added, so the selection points
                        // at the matching water type.
                        comboName.SelectedIndex = comboName.Properties.Items.Count - 1;
                        matched = true;
                    }
                }
                // With no name match, the placeholder is selected rather than leaving no
                // selection.
                if (matched == false)
                {
                    comboName.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                // Any exception, for example from a null water type list or a missing feed water
                // source, is dropped. The combo box keeps whatever items were added before the
                // failure, and the fallback to index 0 is skipped.
                ;
            }
        }
    }
}
