/*
 * Copies the seven specific-case rows of the batch-calculation screen from the editor controls
 * into _project.batchCalculation.SpecificCase, converting them from the units currently shown into
 * the form the project stores. saveProject reads _project.nowUnit to decide how temperatures and
 * flows are stored. It parses every numeric editor with double.Parse and takes the TDS choice as
 * raw combo text. It writes the temperatures for all seven cases first, then each case's pH, TDS,
 * membrane ages and flow parameters in case order. Nothing is written back to the controls, and
 * _project, its nowUnit and its batchCalculation must already be set, since they are dereferenced
 * without checks.
 */
using QPlusLib;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Newtonsoft.Json;
namespace QPlus
{
    using QPlusLib;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Newtonsoft.Json;

    public partial class ucBatchCalculation_SpecificCase : UserControl
    {
        /// <summary>
        /// Updates the shared project object in place and returns nothing; it writes no file
        /// itself, so anything that persists or calculates from _project sees the form's entries
        /// only after this runs. SpecificCase must expose indices 0 to 6, and controls numbered n
        /// feed index n-1. If any editor is empty or holds text double.Parse rejects under the
        /// current culture, the call throws midway. Every assignment made before that point stays,
        /// leaving the project partly updated.
        /// </summary>
        internal void saveProject()
        {
            // The temperature unit is checked once for all seven cases, so a unit change between
            // saves changes how every stored temperature is produced.
            if (_project.nowUnit.temperature == QPlusLib.TempType.C)
            {
                // In the C branch the typed number is stored unchanged, e.g. 25 in txt_temp1
                // stores 25 in SpecificCase[0].FeedTemperature; txt_temp2 to txt_temp7 follow the
                // same pattern for indices 1 to 6.
                _project.batchCalculation.SpecificCase[0].FeedTemperature = double.Parse(txt_temp1.EditValue.ToString());
                _project.batchCalculation.SpecificCase[1].FeedTemperature = double.Parse(txt_temp2.EditValue.ToString());
                _project.batchCalculation.SpecificCase[2].FeedTemperature = double.Parse(txt_temp3.EditValue.ToString());
                _project.batchCalculation.SpecificCase[3].FeedTemperature = double.Parse(txt_temp4.EditValue.ToString());
                _project.batchCalculation.SpecificCase[4].FeedTemperature = double.Parse(txt_temp5.EditValue.ToString());
                _project.batchCalculation.SpecificCase[5].FeedTemperature = double.Parse(txt_temp6.EditValue.ToString());
                _project.batchCalculation.SpecificCase[6].FeedTemperature = double.Parse(txt_temp7.EditValue.ToString());
            }
            else
            {
                // Any TempType other than C takes this branch, so each temperature passes through
                // Q_Conversion.FtoC before it is stored. The pH and membrane ages below get no
                // unit handling at all, and only flows are converted besides temperature.
                _project.batchCalculation.SpecificCase[0].FeedTemperature = Q_Conversion.FtoC(double.Parse(txt_temp1.EditValue.ToString()));
                _project.batchCalculation.SpecificCase[1].FeedTemperature = Q_Conversion.FtoC(double.Parse(txt_temp2.EditValue.ToString()));
                _project.batchCalculation.SpecificCase[2].FeedTemperature = Q_Conversion.FtoC(double.Parse(txt_temp3.EditValue.ToString()));
                _project.batchCalculation.SpecificCase[3].FeedTemperature = Q_Conversion.FtoC(double.Parse(txt_temp4.EditValue.ToString()));
                _project.batchCalculation.SpecificCase[4].FeedTemperature = Q_Conversion.FtoC(double.Parse(txt_temp5.EditValue.ToString()));
                _project.batchCalculation.SpecificCase[5].FeedTemperature = Q_Conversion.FtoC(double.Parse(txt_temp6.EditValue.ToString()));
                _project.batchCalculation.SpecificCase[6].FeedTemperature = Q_Conversion.FtoC(double.Parse(txt_temp7.EditValue.ToString()));
            }
            // Case 0 takes its remaining fields from controls carrying the digit 1. The same ten
            // assignments repeat for cases 1 to 6 with digits 2 to 7, so a new field has to be
            // added to all seven blocks to keep the cases consistent.
            _project.batchCalculation.SpecificCase[0].FeedpH = double.Parse(txt_pH1.EditValue.ToString());
            // TDS is stored as whatever text the combo box shows, with no parsing or conversion,
            // so this is the one field per case that cannot make the save throw a parse error.
            _project.batchCalculation.SpecificCase[0].FeedTDS = cb_TDS1.Text;
            // Membrane ages for the three passes and the first-pass brine stage are parsed and
            // stored as typed, independent of nowUnit.
            _project.batchCalculation.SpecificCase[0].MembraneAge_1stPass = double.Parse(txt_membraneAge1_1pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[0].MembraneAge_2ndPass = double.Parse(txt_membraneAge1_2pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[0].MembraneAge_3rdPass = double.Parse(txt_membraneAge1_3pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[0].MembraneAge_1stPassBrine = double.Parse(txt_membraneAge1_1passBrine.EditValue.ToString());
            // Each flow value goes through Q_Conversion.flowChangeForSave together with
            // _project.nowUnit.Flow, which is read on every call. For example,
            // txt_flowParameter1_2pass feeds SpecificCase[0].FlowParameter_2ndPass, and the digit
            // after "flowParameter" picks the case while the suffix picks the pass.
            _project.batchCalculation.SpecificCase[0].FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter1_1pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[0].FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter1_2pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[0].FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter1_3pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[0].FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter1_1passBrine.EditValue.ToString()), _project.nowUnit.Flow);
            // Case 1 is filled from the controls carrying the digit 2, with the same parsing and
            // flow conversion as case 0.
            _project.batchCalculation.SpecificCase[1].FeedpH = double.Parse(txt_pH2.EditValue.ToString());
            _project.batchCalculation.SpecificCase[1].FeedTDS = cb_TDS2.Text;
            _project.batchCalculation.SpecificCase[1].MembraneAge_1stPass = double.Parse(txt_membraneAge2_1pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[1].MembraneAge_2ndPass = double.Parse(txt_membraneAge2_2pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[1].MembraneAge_3rdPass = double.Parse(txt_membraneAge2_3pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[1].MembraneAge_1stPassBrine = double.Parse(txt_membraneAge2_1passBrine.EditValue.ToString());
            _project.batchCalculation.SpecificCase[1].FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter2_1pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[1].FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter2_2pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[1].FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter2_3pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[1].FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter2_1passBrine.EditValue.ToString()), _project.nowUnit.Flow);
            // Case 2 is filled from the controls carrying the digit 3, e.g.
            // txt_flowParameter3_2pass lands in SpecificCase[2].FlowParameter_2ndPass.
            _project.batchCalculation.SpecificCase[2].FeedpH = double.Parse(txt_pH3.EditValue.ToString());
            _project.batchCalculation.SpecificCase[2].FeedTDS = cb_TDS3.Text;
            _project.batchCalculation.SpecificCase[2].MembraneAge_1stPass = double.Parse(txt_membraneAge3_1pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[2].MembraneAge_2ndPass = double.Parse(txt_membraneAge3_2pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[2].MembraneAge_3rdPass = double.Parse(txt_membraneAge3_3pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[2].MembraneAge_1stPassBrine = double.Parse(txt_membraneAge3_1passBrine.EditValue.ToString());
            // The brine flow uses the same conversion as the pass flows, so all four flow
            // parameters of a case share one flow unit.
            _project.batchCalculation.SpecificCase[2].FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter3_1pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[2].FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter3_2pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[2].FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter3_3pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[2].FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter3_1passBrine.EditValue.ToString()), _project.nowUnit.Flow);
            // Case 3 is filled from the controls carrying the digit 4.
            _project.batchCalculation.SpecificCase[3].FeedpH = double.Parse(txt_pH4.EditValue.ToString());
            _project.batchCalculation.SpecificCase[3].FeedTDS = cb_TDS4.Text;
            _project.batchCalculation.SpecificCase[3].MembraneAge_1stPass = double.Parse(txt_membraneAge4_1pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[3].MembraneAge_2ndPass = double.Parse(txt_membraneAge4_2pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[3].MembraneAge_3rdPass = double.Parse(txt_membraneAge4_3pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[3].MembraneAge_1stPassBrine = double.Parse(txt_membraneAge4_1passBrine.EditValue.ToString());
            _project.batchCalculation.SpecificCase[3].FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter4_1pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[3].FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter4_2pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[3].FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter4_3pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[3].FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter4_1passBrine.EditValue.ToString()), _project.nowUnit.Flow);
            // Case 4 is filled from the controls carrying the digit 5.
            _project.batchCalculation.SpecificCase[4].FeedpH = double.Parse(txt_pH5.EditValue.ToString());
            _project.batchCalculation.SpecificCase[4].FeedTDS = cb_TDS5.Text;
            _project.batchCalculation.SpecificCase[4].MembraneAge_1stPass = double.Parse(txt_membraneAge5_1pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[4].MembraneAge_2ndPass = double.Parse(txt_membraneAge5_2pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[4].MembraneAge_3rdPass = double.Parse(txt_membraneAge5_3pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[4].MembraneAge_1stPassBrine = double.Parse(txt_membraneAge5_1passBrine.EditValue.ToString());
            _project.batchCalculation.SpecificCase[4].FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter5_1pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[4].FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter5_2pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[4].FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter5_3pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[4].FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter5_1passBrine.EditValue.ToString()), _project.nowUnit.Flow);
            // Case 5 is filled from the controls carrying the digit 6.
            _project.batchCalculation.SpecificCase[5].FeedpH = double.Parse(txt_pH6.EditValue.ToString());
            _project.batchCalculation.SpecificCase[5].FeedTDS = cb_TDS6.Text;
            _project.batchCalculation.SpecificCase[5].MembraneAge_1stPass = double.Parse(txt_membraneAge6_1pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[5].MembraneAge_2ndPass = double.Parse(txt_membraneAge6_2pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[5].MembraneAge_3rdPass = double.Parse(txt_membraneAge6_3pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[5].MembraneAge_1stPassBrine = double.Parse(txt_membraneAge6_1passBrine.EditValue.ToString());
            _project.batchCalculation.SpecificCase[5].FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter6_1pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[5].FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter6_2pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[5].FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter6_3pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[5].FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter6_1passBrine.EditValue.ToString()), _project.nowUnit.Flow);
            // Case 6, the last index written, is filled from the controls carrying the digit 7; a
            // SpecificCase with fewer than seven entries fails by here at the latest.
            _project.batchCalculation.SpecificCase[6].FeedpH = double.Parse(txt_pH7.EditValue.ToString());
            _project.batchCalculation.SpecificCase[6].FeedTDS = cb_TDS7.Text;
            _project.batchCalculation.SpecificCase[6].MembraneAge_1stPass = double.Parse(txt_membraneAge7_1pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[6].MembraneAge_2ndPass = double.Parse(txt_membraneAge7_2pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[6].MembraneAge_3rdPass = double.Parse(txt_membraneAge7_3pass.EditValue.ToString());
            _project.batchCalculation.SpecificCase[6].MembraneAge_1stPassBrine = double.Parse(txt_membraneAge7_1passBrine.EditValue.ToString());
            _project.batchCalculation.SpecificCase[6].FlowParameter_1stPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter7_1pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[6].FlowParameter_2ndPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter7_2pass.EditValue.ToString()), _project.nowUnit.Flow);
            _project.batchCalculation.SpecificCase[6].FlowParameter_3rdPass = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter7_3pass.EditValue.ToString()), _project.nowUnit.Flow);
            // Once this last flow is stored without an exception, all seven cases in _project
            // match the form, with temperatures and flows in their stored units.
            _project.batchCalculation.SpecificCase[6].FlowParameter_1stPassBrine = Q_Conversion.flowChangeForSave(double.Parse(txt_flowParameter7_1passBrine.EditValue.ToString()), _project.nowUnit.Flow);
        }
    }
}
