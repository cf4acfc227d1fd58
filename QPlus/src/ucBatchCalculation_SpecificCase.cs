/*
 * A Windows Forms user control that gathers the inputs for a batch calculation over seven numbered
 * conditions. Each condition has a feed temperature, feed pH, a feed TDS picker, and membrane age
 * and flow parameter boxes for the 1st, 2nd and 3rd pass and the 1st pass brine. setLanguage fills
 * the shared column and row labels with localized text from an XML node, then adds a temperature
 * unit suffix chosen from the project's current unit settings.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Xml;
using QPlusLib;
using System.Diagnostics.CodeAnalysis;

namespace QPlus
{
    public partial class ucBatchCalculation_SpecificCase : UserControl
    {
        /// <summary>
        /// Project whose nowUnit.temperature setting picks the Celsius or Fahrenheit suffix in
        /// setLanguage; that method reads it, so it must be set before that call.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Column and row header labels shared by all seven conditions; setLanguage gives text to
        /// the feed, membrane age and flow parameter labels and their 1st to 3rd pass entries.
        /// </summary>
        private LabelControl L14_1stpassbrine;
        private LabelControl L13_3rdpass;
        private LabelControl L12_2ndpass;
        private LabelControl L11_1stpass;
        private LabelControl L06_flowparameter;
        private LabelControl L10_1stpassbrine;
        private LabelControl L09_3rdpass;
        private LabelControl L08_2ndpass;
        private LabelControl L07_1stpass;
        private LabelControl L05_membraneage;
        private LabelControl L04_feedtds;
        private LabelControl L03_feedph;
        private LabelControl L02_feedtemperature;
        /// <summary>
        /// Inputs for condition 7; conditions 6 down to 1 below repeat the same set of controls,
        /// with the digit in each name telling which condition it belongs to.
        /// </summary>
        private ComboBoxEdit cb_TDS7;
        private TextEdit txt_flowParameter7_1passBrine;
        private TextEdit txt_flowParameter7_3pass;
        private TextEdit txt_flowParameter7_2pass;
        private TextEdit txt_flowParameter7_1pass;
        private TextEdit txt_membraneAge7_1passBrine;
        private TextEdit txt_membraneAge7_3pass;
        private TextEdit txt_membraneAge7_2pass;
        private TextEdit txt_membraneAge7_1pass;
        private TextEdit txt_pH7;
        private TextEdit txt_temp7;
        /// <summary>
        /// Row label for condition 7; each L23_conditionN label gets its own localized key,
        /// BatchCalculation_Specific_ConditionN, in setLanguage.
        /// </summary>
        private LabelControl L23_condition7;
        private ComboBoxEdit cb_TDS6;
        private TextEdit txt_flowParameter6_1passBrine;
        private TextEdit txt_flowParameter6_3pass;
        private TextEdit txt_flowParameter6_2pass;
        private TextEdit txt_flowParameter6_1pass;
        private TextEdit txt_membraneAge6_1passBrine;
        private TextEdit txt_membraneAge6_3pass;
        private TextEdit txt_membraneAge6_2pass;
        private TextEdit txt_membraneAge6_1pass;
        private TextEdit txt_pH6;
        private TextEdit txt_temp6;
        private LabelControl L23_condition6;
        private ComboBoxEdit cb_TDS5;
        private TextEdit txt_flowParameter5_1passBrine;
        private TextEdit txt_flowParameter5_3pass;
        private TextEdit txt_flowParameter5_2pass;
        private TextEdit txt_flowParameter5_1pass;
        private TextEdit txt_membraneAge5_1passBrine;
        private TextEdit txt_membraneAge5_3pass;
        private TextEdit txt_membraneAge5_2pass;
        private TextEdit txt_membraneAge5_1pass;
        private TextEdit txt_pH5;
        private TextEdit txt_temp5;
        private LabelControl L23_condition5;
        private ComboBoxEdit cb_TDS4;
        private TextEdit txt_flowParameter4_1passBrine;
        private TextEdit txt_flowParameter4_3pass;
        private TextEdit txt_flowParameter4_2pass;
        private TextEdit txt_flowParameter4_1pass;
        private TextEdit txt_membraneAge4_1passBrine;
        private TextEdit txt_membraneAge4_3pass;
        private TextEdit txt_membraneAge4_2pass;
        private TextEdit txt_membraneAge4_1pass;
        private TextEdit txt_pH4;
        private TextEdit txt_temp4;
        private LabelControl L23_condition4;
        private ComboBoxEdit cb_TDS3;
        private TextEdit txt_flowParameter3_1passBrine;
        private TextEdit txt_flowParameter3_3pass;
        private TextEdit txt_flowParameter3_2pass;
        private TextEdit txt_flowParameter3_1pass;
        private TextEdit txt_membraneAge3_1passBrine;
        private TextEdit txt_membraneAge3_3pass;
        private TextEdit txt_membraneAge3_2pass;
        private TextEdit txt_membraneAge3_1pass;
        private TextEdit txt_pH3;
        private TextEdit txt_temp3;
        private LabelControl L23_condition3;
        private ComboBoxEdit cb_TDS2;
        private TextEdit txt_flowParameter2_1passBrine;
        private TextEdit txt_flowParameter2_3pass;
        private TextEdit txt_flowParameter2_2pass;
        private TextEdit txt_flowParameter2_1pass;
        private TextEdit txt_membraneAge2_1passBrine;
        private TextEdit txt_membraneAge2_3pass;
        private TextEdit txt_membraneAge2_2pass;
        private TextEdit txt_membraneAge2_1pass;
        private TextEdit txt_pH2;
        private TextEdit txt_temp2;
        private LabelControl L23_condition2;
        private ComboBoxEdit cb_TDS1;
        private TextEdit txt_flowParameter1_1passBrine;
        private TextEdit txt_flowParameter1_3pass;
        private TextEdit txt_flowParameter1_2pass;
        private TextEdit txt_flowParameter1_1pass;
        private TextEdit txt_membraneAge1_1passBrine;
        private TextEdit txt_membraneAge1_3pass;
        private TextEdit txt_membraneAge1_2pass;
        private TextEdit txt_membraneAge1_1pass;
        private TextEdit txt_pH1;
        private TextEdit txt_temp1;
        private LabelControl L23_condition1;
        /// <summary>
        /// Unit pickers for temperature, flow, pressure and flux, each with its own caption label.
        /// </summary>
        private ComboBoxEdit cbFlux;
        private LabelControl L04_Flux;
        private ComboBoxEdit cbPressure;
        private LabelControl L03_pressure;
        private ComboBoxEdit cbFlow;
        private LabelControl L02_flow;
        private ComboBoxEdit cbTemp;
        private LabelControl L01_temp;
        /// <summary>
        /// Designer container for components owned by the control; null until something is added to
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the child controls, which setLanguage then writes to, so setLanguage can only run
        /// after construction.
        /// </summary>
        public ucBatchCalculation_SpecificCase()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Localizes the labels by passing the same node to LanguageSupporter.changeText with one
        /// key per label, then fixes up the feed temperature caption; the node is passed on to each
        /// lookup and not reassigned here.
        /// </summary>
        internal void setLanguage(ref System.Xml.XmlNode node)
        {
            // Condition labels first, keyed Condition1 to Condition7 to match the digit in the
            // field name.
            LanguageSupporter.changeText(this.L23_condition1, node, "BatchCalculation_Specific_Condition1");
            LanguageSupporter.changeText(this.L23_condition2, node, "BatchCalculation_Specific_Condition2");
            LanguageSupporter.changeText(this.L23_condition3, node, "BatchCalculation_Specific_Condition3");
            LanguageSupporter.changeText(this.L23_condition4, node, "BatchCalculation_Specific_Condition4");
            LanguageSupporter.changeText(this.L23_condition5, node, "BatchCalculation_Specific_Condition5");
            LanguageSupporter.changeText(this.L23_condition6, node, "BatchCalculation_Specific_Condition6");
            LanguageSupporter.changeText(this.L23_condition7, node, "BatchCalculation_Specific_Condition7");


            // Header labels for feed values, then membrane age with its three passes, then flow
            // parameter with its three passes.
            LanguageSupporter.changeText(this.L02_feedtemperature, node, "BatchCalculation_Specific_FeedTemperature");
            LanguageSupporter.changeText(this.L03_feedph, node, "BatchCalculation_Specific_FeedpH");
            LanguageSupporter.changeText(this.L04_feedtds, node, "BatchCalculation_Specific_FeedTDS");
            LanguageSupporter.changeText(this.L05_membraneage, node, "BatchCalculation_Specific_Membraneage");
            LanguageSupporter.changeText(this.L07_1stpass, node, "BatchCalculation_Specific_Membraneage1st");
            LanguageSupporter.changeText(this.L08_2ndpass, node, "BatchCalculation_Specific_Membraneage2nd");
            LanguageSupporter.changeText(this.L09_3rdpass, node, "BatchCalculation_Specific_Membraneage3rd");
            LanguageSupporter.changeText(this.L06_flowparameter, node, "BatchCalculation_Specific_Flowparameter");
            LanguageSupporter.changeText(this.L11_1stpass, node, "BatchCalculation_Specific_Flowparameter1st");
            LanguageSupporter.changeText(this.L12_2ndpass, node, "BatchCalculation_Specific_Flowparameter2nd");
            LanguageSupporter.changeText(this.L13_3rdpass, node, "BatchCalculation_Specific_Flowparameter3rd");

            // Runs after the feed temperature label has been given its localized text, so the unit
            // is added to that text; TempType.C gets the Celsius sign and every other value falls
            // to the Fahrenheit branch.
            if (this._project.nowUnit.temperature == TempType.C)
            {
                // Removes every colon from the localized text and appends the unit plus a closing
                // colon, so "Feed temperature:" becomes "Feed temperature(℃):".
                this.L02_feedtemperature.Text = this.L02_feedtemperature.Text.Replace(":", "") + "(℃):";
            }
            else
            {
                // Same rewrite with the Fahrenheit sign, giving "Feed temperature(℉):" for the
                // same input.
                this.L02_feedtemperature.Text = this.L02_feedtemperature.Text.Replace(":", "") + "(℉):";
            }
        }

    }
}
