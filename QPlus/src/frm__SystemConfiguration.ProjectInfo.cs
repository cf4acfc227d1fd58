/*
 * Shows a project's one-, two- or three-pass setup on the system configuration form and writes the
 * user's edits back into the shared _project object. setLanguageText fills captions from the
 * loaded language XML, and updateProjectInfo copies the project into the controls, converting
 * flows from storage units into the current display unit with Q_Conversion.flowChangeForPrint.
 * Edits go back through autoSave, the flowRateCalculate handlers and the per-field Leave and
 * checkbox handlers, which convert flows with flowChangeForSave, reset TotalEnergy_kwh and ask
 * _parent to refresh. The _isWriting flag is shared state: while it is set, autoSave, the
 * flowRateCalculate handlers and the pass 2 checkbox handlers return at once, so loading or saving
 * does not start a second save. passList is indexed 0 to 2 throughout, so it needs at least three
 * entries.
 */
using QPlusLib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using QPlus;

namespace QPlus
{
    public partial class frm__SystemConfiguration : Form
    {

        /// <summary>
        /// Copies captions from the language document in _languageParent.xdoc onto this form's
        /// labels, buttons and child boxes. Three node lists are read: lanStrings/F06 for the
        /// form's own texts, lanStrings/Global for the Save and Cancel captions, and
        /// lanStrings/Message for the save message kept in msg. If a list holds more than one
        /// element, each is applied in turn, so the values of the last one remain.
        /// </summary>
        private void setLanguageText()
        {
            // A missing attribute makes Attributes[...] return null and the .Value access throw.
            // The catch below then shows the exception. Controls set before that point keep their
            // new text, and later ones keep whatever text they had.
            try
            {
                XmlNodeList F06_list = _languageParent.xdoc.SelectNodes("lanStrings/F06");
                XmlNodeList Global_list = _languageParent.xdoc.SelectNodes("lanStrings/Global");
                XmlNodeList Message_list = _languageParent.xdoc.SelectNodes("lanStrings/Message");

                foreach (XmlElement element in F06_list)
                {

                    this.L01_systemconfiguration.Text = element.Attributes["L01_systemconfiguration"].Value.ToString(); //System Configuration



                    this.L02_R1_singlepass.Text = element.Attributes["L02_R1_singlepass"].Value.ToString(); //1 Pass
                    this.L02_R2_doublepass.Text = element.Attributes["L02_R2_doublepass"].Value.ToString();//2 Pass
                    this.L02_R3_triplepass.Text = element.Attributes["L02_R3_triplepass"].Value.ToString();//3 Pass
                    this.btn_unit.Text = element.Attributes["btn_unit"].Value.ToString(); //unit


                    this.L06_numberofstage.Text = element.Attributes["L06_numberofstage"].Value.ToString(); //Number of stage
                    // L07 and L08 read the same L06_numberofstage attribute as L06, so all three
                    // stage labels show one caption.
                    this.L07_numberofstage.Text = element.Attributes["L06_numberofstage"].Value.ToString(); //Number of stage
                    this.L08_numberofstage.Text = element.Attributes["L06_numberofstage"].Value.ToString(); //Number of stage
                    
                    this.L09_flowrate.Text = element.Attributes["L09_flowrate"].Value.ToString();
                    
                    this.L10_1stpass.Text = element.Attributes["L10_1stpass"].Value.ToString();
                    this.L11_2ndpass.Text = element.Attributes["L11_2ndpass"].Value.ToString();
                    this.L12_3rdpass.Text = element.Attributes["L12_3rdpass"].Value.ToString();
                    this.L13_permeateflow.Text = element.Attributes["L13_permeateflow"].Value.ToString();
                    // The pass 2 and pass 3 permeate labels, and the recovery labels further down,
                    // reuse the pass 1 keys L13_permeateflow and L16_recovery.
                    this.L17_permeateflow.Text = element.Attributes["L13_permeateflow"].Value.ToString();
                    this.L19_permeateflow.Text = element.Attributes["L13_permeateflow"].Value.ToString(); 

                    this.L14_feedflow.Text = element.Attributes["L14_feedflow"].Value.ToString();

                    this.L15_concentrateflow.Text = element.Attributes["L15_concentrateflow"].Value.ToString();

                    this.L16_recovery.Text = element.Attributes["L16_recovery"].Value.ToString();
                    this.L18_recovery.Text = element.Attributes["L16_recovery"].Value.ToString();
                    this.L20_recovery.Text = element.Attributes["L16_recovery"].Value.ToString();

                    // Each of the three recirculation boxes receives the same three strings,
                    // passed in this order: recirculation caption, permeate caption, concentrate
                    // caption.
                    ucRecirculationBox1.setRecirculation( element.Attributes["L21_recirculation"].Value.ToString()
                        , element.Attributes["L24_permeate"].Value.ToString(),
                        element.Attributes["L26_concentrate"].Value.ToString());
                    ucRecirculationBox2.setRecirculation( element.Attributes["L21_recirculation"].Value.ToString()
                        , element.Attributes["L24_permeate"].Value.ToString(),
                        element.Attributes["L26_concentrate"].Value.ToString());
                    ucRecirculationBox3.setRecirculation( element.Attributes["L21_recirculation"].Value.ToString()
                        , element.Attributes["L24_permeate"].Value.ToString(),
                        element.Attributes["L26_concentrate"].Value.ToString());

                    // Both permeate split boxes get identical captions: the title, the simple
                    // option and the partial option.
                    uc_permeateSplitBox1.setPermeateSplitBox(element.Attributes["L30_permeatesplit"].Value.ToString(), element.Attributes["L33_simple"].Value.ToString(), element.Attributes["L34_partial"].Value.ToString());
                    uc_permeateSplitBox2.setPermeateSplitBox(element.Attributes["L30_permeatesplit"].Value.ToString(), element.Attributes["L33_simple"].Value.ToString(), element.Attributes["L34_partial"].Value.ToString());


                    this.L40_finalproductflowrate.Text = element.Attributes["L40_finalproductflowrate"].Value.ToString();
                    this.L41_overallsystemrecovery.Text = element.Attributes["L41_overallsystemrecovery"].Value.ToString();
                    this.L42_energyefficiency.Text = element.Attributes["L42_energyefficiency"].Value.ToString();

                    this.L43_pumpefficiency.Text = element.Attributes["L43_pumpefficiency"].Value.ToString();
                    this.L44_erd.Text = element.Attributes["L44_erd"].Value.ToString();
                    this.L45_exhaustpressure.Text = element.Attributes["L45_exhaustpressure"].Value.ToString();
                    this.L46_Turboefficiency.Text = element.Attributes["L46_Turboefficiency"].Value.ToString();
                    this.L47_HPdifferential.Text = element.Attributes["L47_HPdifferential"].Value.ToString();
                    this.L48_volumetricmixing.Text = element.Attributes["L48_volumetricmixing"].Value.ToString();
                    this.L49_leakage.Text = element.Attributes["L49_leakage"].Value.ToString();


                }
                foreach (XmlElement element in Global_list)
                {
                    
                    // Save and Cancel take their captions from the Global section rather than from
                    // F06.
                    this.btnSave.Text = element.Attributes["btn_save"].Value.ToString(); //Save
                    this.btnCancel.Text = element.Attributes["btn_cancel"].Value.ToString(); //Cancel

                }
                foreach (XmlElement element in Message_list)
                {
                    // msg is a form field. Only the msg_save text is taken from the Message
                    // section.
                    msg = element.Attributes["msg_save"].Value.ToString();

                }



            }



            catch (Exception ex)
            {
                // Any failure while applying captions is shown to the user with the full exception
                // text and then swallowed. The form still opens, with its captions partly applied.
                MessageBox.Show("ex = " + ex.ToString());

            }

        }







        /// <summary>
        /// Single pass keeps only the first pass's panels (panelSingle and panel9) enabled and
        /// unchecks the other two pass radios. Only the Checked == true branch acts, so when
        /// another handler unchecks this radio, nothing happens here.
        /// </summary>
        private void L02_R1_singlepass_CheckedChanged(object sender, EventArgs e)
        {
            if (L02_R1_singlepass.Checked == true)
            {
                panelSingle.Enabled = true;
                panel9.Enabled = true;
                // Unchecking the other radios raises their CheckedChanged events too, but those
                // handlers act only when their own radio is checked.
                L02_R2_doublepass.Checked = false;
                L02_R3_triplepass.Checked = false;

                panelDouble.Enabled = false;
                panelTriple.Enabled = false;
                panel13.Enabled = false;
                panel17.Enabled = false;

                // autoSave returns at once while _isWriting is set. So when updateProjectInfo
                // checks this radio during loading, nothing is written back.
                autoSave();
            }
        }

        /// <summary>
        /// Double pass enables the first and second pass panels (panelSingle, panel9, panelDouble,
        /// panel13) and disables the third (panelTriple, panel17).
        /// </summary>
        private void L02_R2_doublepass_CheckedChanged(object sender, EventArgs e)
        {
            if (L02_R2_doublepass.Checked == true)
            {
                panelDouble.Enabled = true;
                panel13.Enabled = true;
                L02_R1_singlepass.Checked = false;
                L02_R3_triplepass.Checked = false;

                panelSingle.Enabled = true;
                panelTriple.Enabled = false;
                panel9.Enabled = true;
                panel17.Enabled = false;

                autoSave();
            }
        }

        /// <summary>
        /// Triple pass enables all six pass panels and also clears chkDirect.
        /// </summary>
        private void L02_R3_triplepass_CheckedChanged(object sender, EventArgs e)
        {
            if (L02_R3_triplepass.Checked == true)
            {
                panelTriple.Enabled = true;
                panel17.Enabled = true;
                L02_R1_singlepass.Checked = false;
                L02_R2_doublepass.Checked = false;

                panelSingle.Enabled = true;
                panelDouble.Enabled = true;
                panel9.Enabled = true;
                panel13.Enabled = true;
                // chkDirect_CheckedChanged checks the double-pass radio whenever direct mode is
                // turned on, so choosing triple pass turns direct mode off. That raises
                // chkDirect_CheckedChanged, which calls setDirect(false) on the second
                // recirculation box and the first permeate split box.
                chkDirect.Checked = false;

                autoSave();
            }
        }

        /// <summary>
        /// Opens the unit dialog modally and, once it closes, reloads the whole form through
        /// updateProjectInfo. The flow boxes are then redrawn in whatever flow unit
        /// _project.nowUnit holds now.
        /// </summary>
        private void btn_unit_Click(object sender, EventArgs e)
        {
            frmUnitcs __frmUnitcs = new frmUnitcs();
            __frmUnitcs.SetLanguageAndParent(_languageParent, _parent, this);

            // ShowDialog blocks until the unit dialog closes, so the reload below runs only after
            // any unit change has been made.
            __frmUnitcs.ShowDialog();

            updateProjectInfo();

     
        }

        /// <summary>
        /// Loads the project into the form: pass mode, flows, plant capacity, energy values,
        /// direct flag, recirculation boxes and permeate split boxes. Flows are converted into the
        /// current display unit. While it loads, _isWriting keeps the pass radio handlers from
        /// saving the half-loaded form back into the project.
        /// </summary>
        internal void updateProjectInfo()
        {
            // The previous value is kept and restored at the end rather than cleared. A call made
            // while another write is running therefore leaves _isWriting set for that caller.
            bool wasWriting = _isWriting;
            // Set before any control is touched. Checking a pass radio, setting chkDirect or
            // filling the flow boxes can raise handlers. Those that check _isWriting (autoSave,
            // the flowRateCalculate handlers and the pass 2 checkbox handlers) return at once
            // instead of writing partly loaded values into the project.
            _isWriting = true;

            FlowType measurement;

            double feed_1, permeate_1, rec_1, conc_1;
            double feed_2, permeate_2, rec_2, conc_2;
            bool chk_permeate_2, chk_conc_2, chk_rec_2;

            bool direct;

            int numberOfPass;

            double feed_3, permeate_3, rec_3, conc_3;

            List<string> list_RecirculationFlowType;

            double FinalFlowRate, OverallSystemRecovery, EnergyEfficiency, PumpEfficiency, HpDifferential, VolumetricMixing, Leakage, ExhaustPressure, TurboEfficiency;
             
            bool chkRecirculation_useRecirculation, chkRecirculation_useConstant, chkRecirculation_useMax;
            double txtRecirculation_recirculation;
            double txtRecirculation_Constant;

            double txtRecirculation_MaxConstant;
            double txtBalanceFlow;
            double txtStages;

            double txtIdeal;
            bool rdn0_design, rdn0_set, rdn1_design, rdn1_set;
         

           

            double txtRecirculation_recirculation2;
            double txtRecirculation_Constant2;

            double txtRecirculation_MaxConstant2;
            double txtBalanceFlow2;
            double txtStages2;

            double txtIdeal2;
            bool rdn0_design2, rdn0_set2, rdn1_design2, rdn1_set2;
            bool chkRecirculation_useRecirculation2, chkRecirculation_useConstant2, chkRecirculation_useMax2;



            double txtRecirculation_recirculation3;
            double txtRecirculation_Constant3;

            double txtRecirculation_MaxConstant3;
            double txtBalanceFlow3;
            double txtStages3;

            double txtIdeal3;
            bool rdn0_design3, rdn0_set3, rdn1_design3, rdn1_set3;
            bool chkRecirculation_useRecirculation3, chkRecirculation_useConstant3, chkRecirculation_useMax3;













            bool chkPartial1_simplePartial, chkPartial2_simplePartial;
            double txtPermeateSplit1_simple, txtPermeateSplit2_simple;
            double txtPermeateSplit1_partial, txtPermeateSplit2_partial;

            bool chkPartial1_simpleMigd;
            double txtPartial1_migd;


            bool chkPartial2_simpleMigd;
            double txtPartial2_migd;

            bool chkPermeateSplit1, chkPermeateSplit2;



            //PASS----------1---------

            if (_project.passList[0].usePass == true)
            {
                // The first of passList[0], [1] and [2] whose usePass is set decides which radio
                // is checked. If none is set, the radios keep their current state.
                L02_R1_singlepass.Checked = true;
            }
            else if (_project.passList[1].usePass == true)
            {
                L02_R2_doublepass.Checked = true;
            }
            else if (_project.passList[2].usePass == true)
            {
                L02_R3_triplepass.Checked = true;

            }  
            
            // All per-pass flows are shown in the project's current flow unit. Recoveries are
            // shown as stored, with no conversion.
            measurement = _project.nowUnit.Flow;
            // flowChangeForPrint turns a stored flow into the display unit. autoSave and the Leave
            // handlers reverse this with flowChangeForSave.
            feed_1 = QPlusLib.Q_Conversion.flowChangeForPrint(_project.passList[0].FeedFlow, measurement, true);
            permeate_1 = QPlusLib.Q_Conversion.flowChangeForPrint(_project.passList[0].PermeateFlow, measurement, true);
            rec_1 = _project.passList[0].Recovery;
            conc_1 = QPlusLib.Q_Conversion.flowChangeForPrint(_project.passList[0].ConcentrateFlow, measurement, true);



            //PASS----------2---------

            feed_2 = QPlusLib.Q_Conversion.flowChangeForPrint(_project.passList[1].FeedFlow, measurement, true);
            permeate_2 = QPlusLib.Q_Conversion.flowChangeForPrint(_project.passList[1].PermeateFlow, measurement, true);
            rec_2 = _project.passList[1].Recovery;
            conc_2 = QPlusLib.Q_Conversion.flowChangeForPrint(_project.passList[1].ConcentrateFlow, measurement, true);

            direct = _project.Direct;

            numberOfPass = 0;

            if (_project.passList[0].usePass == true) numberOfPass++;
            if (_project.passList[1].usePass == true) numberOfPass++;
            if (_project.passList[2].usePass == true) numberOfPass++;




            //PASS----------3---------
            feed_3 = QPlusLib.Q_Conversion.flowChangeForPrint(_project.passList[2].FeedFlow, measurement, true);
            permeate_3 = QPlusLib.Q_Conversion.flowChangeForPrint(_project.passList[2].PermeateFlow, measurement, true);
            rec_3 = _project.passList[2].Recovery;
            conc_3 = QPlusLib.Q_Conversion.flowChangeForPrint(_project.passList[2].ConcentrateFlow, measurement, true);

            // If these boxes raise events wired to flowRateCalculate, flowRateCalculate2 or
            // flowRateCalculate3, those handlers return at once because _isWriting is set. The
            // stored flows are not recomputed while loading.
            txt_Feed_1.EditValue = feed_1;
            txt_Permeate_1.EditValue = permeate_1;
            txt_Conc_1.EditValue = conc_1;
            txt_Rec_1.EditValue = rec_1;
            txt_Feed_2.EditValue = feed_2;
            txt_Permeate_2.EditValue = permeate_2;
            txt_Conc_2.EditValue = conc_2;
            txt_Rec_2.EditValue = rec_2;
            txt_Feed_3.EditValue = feed_3;
            txt_Permeate_3.EditValue = permeate_3;
            txt_Conc_3.EditValue = conc_3;
            txt_Rec_3.EditValue = rec_3;





            // Each recirculation box loads its own pass by index (0, 1 and 2) and receives this
            // form as a back reference.
            ucRecirculationBox1.updateProjectInfo(0,this);
            ucRecirculationBox2.updateProjectInfo(1, this);
            ucRecirculationBox3.updateProjectInfo(2, this);


            // Each pass's recirculation FlowType is turned into its enum name with ToString, in
            // pass order.
            list_RecirculationFlowType = new List<string>
            {
                _project.passList[0].RecirculationInfo.FlowType.ToString(),
                _project.passList[1].RecirculationInfo.FlowType.ToString(),
                _project.passList[2].RecirculationInfo.FlowType.ToString()
            };


            chkPartial1_simplePartial = _project.passList[0].PermeateSplitInfo.chkSimplePartial;
            chkPartial2_simplePartial = _project.passList[1].PermeateSplitInfo.chkSimplePartial;

            // Simple and Partial are divided by 100.0 as they are read here, so a stored 25
            // becomes 0.25.
            txtPermeateSplit1_simple = _project.passList[0].PermeateSplitInfo.Simple / 100.0;
            txtPermeateSplit2_simple = _project.passList[1].PermeateSplitInfo.Simple / 100.0;

            txtPermeateSplit1_partial = _project.passList[0].PermeateSplitInfo.Partial / 100.0;
            txtPermeateSplit2_partial = _project.passList[1].PermeateSplitInfo.Partial / 100.0;


            // The final product flow uses the two-argument overload of flowChangeForPrint. The
            // per-pass flows above pass true as a third argument.
            FinalFlowRate = Q_Conversion.flowChangeForPrint(_project.plantCapacity.FinalProductFlowRate, _project.nowUnit.Flow);
            // Overall recovery and energy efficiency come from their Converted properties. Pump
            // efficiency is used as stored.
            OverallSystemRecovery = _project.plantCapacity.ConvertedOverallSystemRecovery;
            EnergyEfficiency = _project.energyEfficiency.ConvertedEnergyEfficiencyTotal;
            PumpEfficiency = _project.energyEfficiency.PumpEfficiency;
            txtFinalFlowRate.EditValue = FinalFlowRate;
            txtOverallRecovery.EditValue = OverallSystemRecovery;
            txtPumpEfficiency.EditValue = PumpEfficiency;


            // Only the text boxes for the project's own ERD type are filled, and they are filled
            // from the _Source fields. The boxes for the other type keep their previous contents,
            // and ERDType.none fills none.
            switch (_project.ERD.type)
            {
                case ERDType.isobaric:

                    HpDifferential = _project.ERD.isobaric_HPDifferential_Source;
                    VolumetricMixing = _project.ERD.isobaric_VolumetricMixing_Source;
                    Leakage = _project.ERD.isobaric_Leakage_Source;
                    txtHp.EditValue = HpDifferential;
                    txtVolumetric.EditValue = VolumetricMixing;
                    txtLeakage.EditValue = Leakage;
                    break;

                case ERDType.turboCharger:



                    ExhaustPressure = _project.ERD.turboCharger_ExhaustPressure_Source;
                    TurboEfficiency = _project.ERD.turboCharger_TurboEfficiency;
                    txtExhaust.EditValue = ExhaustPressure;
                    txtTurbo.EditValue = TurboEfficiency;
                    break;

                case ERDType.none:

                    break;

            }













            // The recirculation settings of each pass are read into locals here. The recirculation
            // boxes themselves were already loaded by their own updateProjectInfo calls above.
            chkRecirculation_useRecirculation = _project.passList[0].RecirculationInfo.ChkRecirculation;
            chkRecirculation_useConstant = _project.passList[0].RecirculationInfo.ChkConstant;
            chkRecirculation_useMax = _project.passList[0].RecirculationInfo.ChkConstantMax;



            txtRecirculation_recirculation = _project.passList[0].RecirculationInfo.Recirculation;
            txtRecirculation_Constant = _project.passList[0].RecirculationInfo.ConstantValue;
            txtRecirculation_MaxConstant = _project.passList[0].RecirculationInfo.ConstantMaxValue;
            txtBalanceFlow = _project.passList[0].RecirculationInfo.BalanceFlow;
            txtStages = _project.passList[0].RecirculationInfo.Stages;


          

            rdn0_design = _project.passList[0].RecirculationInfo.rdn0_design;
            rdn0_set = _project.passList[0].RecirculationInfo.rdn0_set;
            rdn1_design = _project.passList[0].RecirculationInfo.rdn1_design;
            rdn1_set = _project.passList[0].RecirculationInfo.rdn1_set;

            txtIdeal = _project.passList[0].RecirculationInfo.IdealValue;

            chkRecirculation_useRecirculation2 = _project.passList[1].RecirculationInfo.ChkRecirculation ;
            chkRecirculation_useConstant2 = _project.passList[1].RecirculationInfo.ChkConstant ;
            chkRecirculation_useMax2 = _project.passList[1].RecirculationInfo.ChkConstantMax ;



            txtRecirculation_recirculation2 = _project.passList[1].RecirculationInfo.Recirculation  ;
            txtRecirculation_Constant2 = _project.passList[1].RecirculationInfo.ConstantValue;
            txtRecirculation_MaxConstant2 = _project.passList[1].RecirculationInfo.ConstantMaxValue;
            txtBalanceFlow2 = _project.passList[1].RecirculationInfo.BalanceFlow;
            txtStages2 = _project.passList[1].RecirculationInfo.Stages ;
            txtIdeal2 = _project.passList[1].RecirculationInfo.IdealValue;







            chkRecirculation_useRecirculation3 = _project.passList[2].RecirculationInfo.ChkRecirculation;
            chkRecirculation_useConstant3 = _project.passList[2].RecirculationInfo.ChkConstant;
            chkRecirculation_useMax3 = _project.passList[2].RecirculationInfo.ChkConstantMax;



            txtRecirculation_recirculation3 = _project.passList[2].RecirculationInfo.Recirculation;
            txtRecirculation_Constant3 = _project.passList[2].RecirculationInfo.ConstantValue;
            txtRecirculation_MaxConstant3 = _project.passList[2].RecirculationInfo.ConstantMaxValue;
            txtBalanceFlow3 = _project.passList[2].RecirculationInfo.BalanceFlow;
            txtStages3 = _project.passList[2].RecirculationInfo.Stages;
            txtIdeal3 = _project.passList[2].RecirculationInfo.IdealValue;




            // Setting chkDirect raises chkDirect_CheckedChanged. When the value is true, that
            // handler checks the double-pass radio, whose autoSave call is held back by
            // _isWriting.
            chkDirect.Checked = direct;

            // Permeate split box 1 takes its relation mode from passList[1], and box 2 from
            // passList[2]. The mode is passed to setRecirculationRelationMode as the string All,
            // More or Less. Hide sends nothing and leaves the box's current mode.
            switch ( _project.passList[1].PermeateSplitInfo.Relation)
            {
                case PermeateSplitRelation.All:

                    uc_permeateSplitBox1.setRecirculationRelationMode("All");
                    break;

                case PermeateSplitRelation.More:


                   uc_permeateSplitBox1.setRecirculationRelationMode("More");
                    
                    break;
                    
                case PermeateSplitRelation.Less:

                    uc_permeateSplitBox1.setRecirculationRelationMode("Less");
                    break;

                case PermeateSplitRelation.Hide:

                      
                    break;
            }


            switch (_project.passList[2].PermeateSplitInfo.Relation)
            {
                case PermeateSplitRelation.All:

                    uc_permeateSplitBox2.setRecirculationRelationMode("All");
                    break;

                case PermeateSplitRelation.More:


                    uc_permeateSplitBox2.setRecirculationRelationMode("More");

                    break;

                case PermeateSplitRelation.Less:

                    uc_permeateSplitBox2.setRecirculationRelationMode("Less");
                    break;

                case PermeateSplitRelation.Hide:


                    break;
            }


            // A Hide relation hides the matching box. Every other relation shows it.
            if (_project.passList[2].PermeateSplitInfo.Relation == PermeateSplitRelation.Hide)
            {
                uc_permeateSplitBox2.visibleChange(false);
            }
            else
            {
                uc_permeateSplitBox2.visibleChange(true);
            }


            if (_project.passList[1].PermeateSplitInfo.Relation == PermeateSplitRelation.Hide)
            {
                uc_permeateSplitBox1.visibleChange(false);
            }
            else
            {
                uc_permeateSplitBox1.visibleChange(true);
            }







            // Box 1 loads with pass index 1 and box 2 with index 2. Their relation modes and
            // visibility have already been set above.
            uc_permeateSplitBox1.updateProjectInfo(1,this);
            uc_permeateSplitBox2.updateProjectInfo(2,this);
            // Restoring the caller's flag lets handlers that fire after loading ends save again.
            _isWriting = wasWriting;

        }


        


        /// <summary>
        /// Save writes the form into the project by the same path the pass radios and flow
        /// calculations use for their automatic saves.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            autoSave();
        }

        /// <summary>
        /// Copies every control on the form back into _project, then marks the project changed and
        /// asks the parent form to refresh. The radios set usePass for each pass. Flows are parsed
        /// from the boxes and converted to storage units. The child boxes write their own sections
        /// through ref parameters.
        /// </summary>
        private void autoSave()
        {
            // Re-entry guard: while loading, or while an earlier autoSave is still running, a
            // second call returns without writing.
            if (_isWriting) return;
            // Set here so that any handler that checks _isWriting and is raised during the save
            // returns at once.
            _isWriting = true;
            // The finally block clears _isWriting even when a Parse call throws on a non-numeric
            // box, so one failed save does not block later ones. The exception itself still
            // reaches the caller.
            try
            {
            // These are separate if statements, not else-if. The radio handlers uncheck the other
            // two radios whenever one is checked. Every mode sets passList[0].usePass, and a
            // further pass is used only in the modes that include it; for example, double pass
            // gives true, true, false.
            if (L02_R1_singlepass.Checked == true)
            {
                _project.passList[0].usePass = true;
                _project.passList[1].usePass = false;
                _project.passList[2].usePass = false;
            }

            if (L02_R2_doublepass.Checked == true)
            {
                _project.passList[0].usePass = true;
                _project.passList[1].usePass = true;
                _project.passList[2].usePass = false;
            }

            if (L02_R3_triplepass.Checked == true)
            {
                _project.passList[0].usePass = true;
                _project.passList[1].usePass = true;
                _project.passList[2].usePass = true;
            }

            //---Pass1----
            _project.passList[0].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);
            // Each flow is parsed from its EditValue text and converted from the display unit to
            // the storage unit. Recovery is stored without conversion. double.Parse throws on text
            // that is not a number.
            _project.passList[0].FeedFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Feed_1.EditValue.ToString()), _project.nowUnit.Flow);
            _project.passList[0].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_1.EditValue.ToString()), _project.nowUnit.Flow);
            _project.passList[0].Recovery = double.Parse(txt_Rec_1.EditValue.ToString());
            //----Pass2---

            _project.passList[1].FeedFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Feed_2.EditValue.ToString()), _project.nowUnit.Flow);
            _project.passList[1].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow);
            _project.passList[1].Recovery = double.Parse(txt_Rec_2.EditValue.ToString());
            _project.passList[1].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_2.EditValue.ToString()), _project.nowUnit.Flow);
            //----Pass3---//
            _project.passList[2].FeedFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Feed_3.EditValue.ToString()), _project.nowUnit.Flow);
            _project.passList[2].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_3.EditValue.ToString()), _project.nowUnit.Flow);
            _project.passList[2].Recovery = double.Parse(txt_Rec_3.EditValue.ToString());
            _project.passList[2].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_3.EditValue.ToString()), _project.nowUnit.Flow);

            ////---Recirculation

            ucRecirculationBox1.changeProjectData(ref _project.passList[0].RecirculationInfo,_project.nowUnit.Flow);
            // Each recirculation box writes straight into its pass's RecirculationInfo through
            // ref, using the current flow unit for any flows it holds.
            ucRecirculationBox2.changeProjectData(ref _project.passList[1].RecirculationInfo, _project.nowUnit.Flow);
            ucRecirculationBox3.changeProjectData(ref _project.passList[2].RecirculationInfo, _project.nowUnit.Flow);

            ////---Permeate Split

            uc_permeateSplitBox1.changeProjectData(ref _project.passList[0].PermeateSplitInfo, _project.nowUnit.Flow);
            // Permeate split box 1 writes into passList[0].PermeateSplitInfo, and box 2 writes
            // into passList[1].PermeateSplitInfo.
            uc_permeateSplitBox2.changeProjectData(ref _project.passList[1].PermeateSplitInfo, _project.nowUnit.Flow);




            ////---Energy Efficiency
            _project.plantCapacity.FinalProductFlowRate = Q_Conversion.flowChangeForSave(float.Parse(txtFinalFlowRate.EditValue.ToString()), _project.nowUnit.Flow);
            // Plant capacity and pump efficiency are parsed as float. Of these values, only the
            // final product flow is unit converted.
            _project.plantCapacity.OverallSystemRecovery = float.Parse(txtOverallRecovery.EditValue.ToString());
            _project.energyEfficiency.PumpEfficiency = float.Parse(txtPumpEfficiency.EditValue.ToString());
            ////---ERD
            _project.Direct = chkDirect.Checked;
            // The ERD type is chosen from cbERD's displayed text, and the match is exact. Any text
            // other than Isobaric or Turbo charger, including an empty box, sets ERDType.none and
            // leaves the stored ERD values as they are.
            if (cbERD.Text == "Isobaric")
            {
                // Saving writes the fields without the _Source suffix, while updateProjectInfo
                // reads the _Source fields.
                _project.ERD.type = ERDType.isobaric;
                _project.ERD.isobaric_HPDifferential = float.Parse(txtHp.EditValue.ToString());
                _project.ERD.isobaric_VolumetricMixing = float.Parse(txtVolumetric.EditValue.ToString());
                _project.ERD.isobaric_Leakage = float.Parse(txtLeakage.EditValue.ToString());

            }
            else if (cbERD.Text == "Turbo charger")
            {
                _project.ERD.type = ERDType.turboCharger;
                _project.ERD.turboCharger_ExhaustPressure = float.Parse(txtExhaust.EditValue.ToString());
                _project.ERD.turboCharger_TurboEfficiency = float.Parse(txtTurbo.EditValue.ToString());

            }
            else
            {
                _project.ERD.type = ERDType.none;
            }

            _project.dataChanged = true;

            // TotalEnergy_kwh is reset to zero after every save, as in each Leave and checkbox
            // handler below, before the parent is asked to refresh.
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            // The parent refreshes its project box controls first and its project information
            // controls second.
            _parent.updateProjectBoxAllControls();
            _parent.updateControlsProjectInfo();
            }
            finally
            {
            _isWriting = false;
            }

        }

        /// <summary>
        /// Setting DialogResult to Cancel closes the form when it was opened with ShowDialog.
        /// Values already written into _project by autoSave or by the Leave and checkbox handlers
        /// stay there; nothing is rolled back.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Loads the project into the controls when the form is first displayed.
        /// </summary>
        private void frm__SystemConfiguration_Shown(object sender, EventArgs e)
        {
            updateProjectInfo();

        }

        /// <summary>
        /// Direct mode acts on the second pass. Checking it forces the double-pass radio and
        /// switches the second recirculation box and the first permeate split box to direct.
        /// Clearing it switches both boxes back and leaves the pass radios as they are.
        /// </summary>
        private void chkDirect_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDirect.Checked == true)
            {
                // If the radio was not already checked, this raises
                // L02_R2_doublepass_CheckedChanged. That handler unchecks the other radios and
                // calls autoSave, which returns at once if _isWriting is set.
                L02_R2_doublepass.Checked = true;
                ucRecirculationBox2.setDirect(true);
                uc_permeateSplitBox1.setDirect(true);

            }
            else
            {
                ucRecirculationBox2.setDirect(false);
                uc_permeateSplitBox1.setDirect(false);
            }
        }

        private void ucRecirculationBox1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows the same unit dialog as btn_unit_Click but does not call updateProjectInfo
        /// afterwards.
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {
            frmUnitcs _frmUnitcs = new frmUnitcs();
            _frmUnitcs.SetLanguageAndParent(_languageParent, _parent, this);
            _frmUnitcs.ShowDialog();
        }

        private void frm__SystemConfiguration_Load(object sender, EventArgs e)
        {
            // Limits a maximized window to the working area of the screen holding the form, which
            // excludes the taskbar.
            MaximizedBounds = Screen.FromHandle(this.Handle).WorkingArea;
        }


        /// <summary>
        /// Completes pass 1 from whichever of feed, permeate, recovery and concentrate the user has
        /// entered, carries the result into pass 2's feed, then saves. Values come from each box's
        /// Text through Q_Math.doubleParse. Flows are converted into storage units before the
        /// calculation and back into display units afterwards.
        /// </summary>
        private void flowRateCalculate(object sender, System.EventArgs e)
        {
            if (_isWriting) return;
            double Feed = 0;
            double Permeate = 0;
            double Recovery = 0;
            double Concentrate = 0;

            Feed = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Feed_1.Text), _project.nowUnit.Flow);
            Permeate = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Permeate_1.Text), _project.nowUnit.Flow);
            Recovery = Q_Math.doubleParse(txt_Rec_1.Text);
            Concentrate = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Conc_1.Text), _project.nowUnit.Flow);

            // A value counts as given only when it is greater than zero. With fewer than two
            // given, nothing is calculated, saved or redrawn; for example, a feed of 100 with
            // every other box at 0 gives a count of 1, and the method returns.
            int givenCount = 0;
            if (Feed > 0) givenCount++;
            if (Permeate > 0) givenCount++;
            if (Recovery > 0) givenCount++;
            if (Concentrate > 0) givenCount++;

            if (givenCount < 2) return;

            // Q_Functions.Flowrate takes all four values by ref, and the method uses whatever it
            // leaves in them. The argument order is permeate, recovery, feed, concentrate, which
            // differs from the order the values were read in.
            Q_Functions.Flowrate(ref Permeate, ref Recovery, ref Feed, ref Concentrate);

            //각각의 패스의 값을 저장
            _project.passList[0].FeedFlow = Feed;
            // The results are stored on pass 1 in storage units before the boxes are redrawn.
            _project.passList[0].PermeateFlow = Permeate;
            _project.passList[0].Recovery = Recovery;
            _project.passList[0].ConcentrateFlow = Concentrate;

            // Pass 2 is fed by pass 1's permeate, which the partial split below may reduce.
            _project.passList[1].FeedFlow = Permeate;

            // Partial permeate split of pass 1 reduces the pass 2 feed. With ValueType.percent it is
            // taken as a percentage: permeate 40 and Partial 25 give 40 - 40 * 25 / 100 = 30.
            // Otherwise it is subtracted as a flow: 40 - 25 = 15. With Partial of zero or less the
            // feed stays equal to the permeate.
            if(_project.passList[0].PermeateSplitInfo.Partial > 0) {
                if (_project.passList[0].PermeateSplitInfo.PartialValueType == QPlusLib.ValueType.percent) {
                    _project.passList[1].FeedFlow = _project.passList[1].FeedFlow - _project.passList[1].FeedFlow * _project.passList[0].PermeateSplitInfo.Partial / 100;
                } else {
                    _project.passList[1].FeedFlow = _project.passList[1].FeedFlow - _project.passList[0].PermeateSplitInfo.Partial;
                }
            }



            // The four pass 1 boxes are rewritten in display units. Recovery is rounded to 2
            // decimals, so 74.567 shows as 74.57.
            txt_Feed_1.Text = Q_Conversion.flowChangeForPrint(Feed, _project.nowUnit.Flow, true).ToString();
            txt_Permeate_1.Text = Q_Conversion.flowChangeForPrint(Permeate, _project.nowUnit.Flow, true).ToString();
            txt_Rec_1.Text = Math.Round(Recovery, 2).ToString();
            txt_Conc_1.Text = Q_Conversion.flowChangeForPrint(Concentrate, _project.nowUnit.Flow, true).ToString();



            // Pass 2's feed box shows the derived feed, converted with false as the third
            // flowChangeForPrint argument instead of true.
            txt_Feed_2.EditValue = Q_Conversion.flowChangeForPrint(_project.passList[1].FeedFlow, _project.nowUnit.Flow, false);
            // autoSave then rewrites every pass's flows from the boxes' EditValue, along with the
            // rest of the form.
            autoSave();
        }

        /// <summary>
        /// Follows the same steps as flowRateCalculate, one pass further on. It completes pass 2
        /// from its boxes, then feeds pass 3 with pass 2's permeate less pass 2's partial permeate
        /// split.
        /// </summary>
        private void flowRateCalculate2(object sender, System.EventArgs e)
        {
            if (_isWriting) return;
            double Feed = 0;
            double Permeate = 0;
            double Recovery = 0;
            double Concentrate = 0;

            Feed = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Feed_2.Text), _project.nowUnit.Flow);
            Permeate = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Permeate_2.Text), _project.nowUnit.Flow);
            Recovery = Q_Math.doubleParse(txt_Rec_2.Text);
            Concentrate = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Conc_2.Text), _project.nowUnit.Flow);

            int givenCount = 0;
            if (Feed > 0) givenCount++;
            if (Permeate > 0) givenCount++;
            if (Recovery > 0) givenCount++;
            if (Concentrate > 0) givenCount++;

            // Fewer than two positive inputs leave pass 2 and pass 3 untouched.
            if (givenCount < 2) return;

            Q_Functions.Flowrate(ref Permeate, ref Recovery, ref Feed, ref Concentrate);

            _project.passList[1].FeedFlow = Feed;
            _project.passList[1].PermeateFlow = Permeate;
            _project.passList[1].Recovery = Recovery;
            _project.passList[1].ConcentrateFlow = Concentrate;

            _project.passList[2].FeedFlow = Permeate;

            // With an absolute partial value, permeate 50 and Partial 10 give a pass 3 feed of 50
            // - 10 = 40. In percent mode the same numbers give 50 - 50 * 10 / 100 = 45. A Partial
            // of zero or less keeps the feed equal to the permeate.
            if (_project.passList[1].PermeateSplitInfo.Partial > 0) {
                if (_project.passList[1].PermeateSplitInfo.PartialValueType == QPlusLib.ValueType.percent) {
                    _project.passList[2].FeedFlow = _project.passList[2].FeedFlow - _project.passList[2].FeedFlow * _project.passList[1].PermeateSplitInfo.Partial / 100;
                } else {
                    _project.passList[2].FeedFlow = _project.passList[2].FeedFlow - _project.passList[1].PermeateSplitInfo.Partial;
                }
            }
            txt_Feed_2.Text = Q_Conversion.flowChangeForPrint(Feed, _project.nowUnit.Flow, true).ToString();
            txt_Permeate_2.Text = Q_Conversion.flowChangeForPrint(Permeate, _project.nowUnit.Flow, true).ToString();
            // Recovery is shown rounded to 2 decimals, as in pass 1.
            txt_Rec_2.Text = Math.Round(Recovery, 2).ToString();
            txt_Conc_2.Text = Q_Conversion.flowChangeForPrint(Concentrate, _project.nowUnit.Flow, true).ToString();

            // Pass 3's feed box is refreshed from the derived value before saving.
            txt_Feed_3.EditValue = Q_Conversion.flowChangeForPrint(_project.passList[2].FeedFlow, _project.nowUnit.Flow, false);
            autoSave();
        }

        /// <summary>
        /// Completes pass 3 from its boxes in the same way. As the last pass it feeds nothing
        /// onward, so it only stores and redraws pass 3 before saving.
        /// </summary>
        private void flowRateCalculate3(object sender, System.EventArgs e)
        {
            if (_isWriting) return;
            double Feed = 0;
            double Permeate = 0;
            double Recovery = 0;
            double Concentrate = 0;

            Feed = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Feed_3.Text), _project.nowUnit.Flow);
            Permeate = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Permeate_3.Text), _project.nowUnit.Flow);
            Recovery = Q_Math.doubleParse(txt_Rec_3.Text);
            Concentrate = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Conc_3.Text), _project.nowUnit.Flow);

            int givenCount = 0;
            if (Feed > 0) givenCount++;
            if (Permeate > 0) givenCount++;
            if (Recovery > 0) givenCount++;
            if (Concentrate > 0) givenCount++;

            // Fewer than two positive inputs leave pass 3 untouched.
            if (givenCount < 2) return;

            Q_Functions.Flowrate(ref Permeate, ref Recovery, ref Feed, ref Concentrate);

            _project.passList[2].FeedFlow = Feed;
            _project.passList[2].PermeateFlow = Permeate;
            _project.passList[2].Recovery = Recovery;
            _project.passList[2].ConcentrateFlow = Concentrate;

            txt_Feed_3.Text = Q_Conversion.flowChangeForPrint(Feed, _project.nowUnit.Flow, true).ToString();
            txt_Permeate_3.Text = Q_Conversion.flowChangeForPrint(Permeate, _project.nowUnit.Flow, true).ToString();
            txt_Rec_3.Text = Math.Round(Recovery, 2).ToString();
            txt_Conc_3.Text = Q_Conversion.flowChangeForPrint(Concentrate, _project.nowUnit.Flow, true).ToString();

            autoSave();
        }

        /// <summary>
        /// Stores pass 1's feed when the box loses focus and records in DesignCondition.useFeed
        /// whether a feed was given. A positive value is converted to storage units and marks the
        /// feed as given. Zero or less stores 0 and clears the flag.
        /// </summary>
        private void txt_Feed_1_Leave(object sender, EventArgs e)
        {            
            // While _chkFeed1_hover is set, leaving the box changes nothing.
            if (_chkFeed1_hover) return;
           
            // double.Parse throws if the EditValue text is not a number, and nothing here catches
            // it.
            if (double.Parse(txt_Feed_1.EditValue.ToString()) > 0)
            {
                _project.passList[0].FeedFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Feed_1.EditValue.ToString()), _project.nowUnit.Flow);

                _project.DesignCondition.useFeed = true;
                // Both branches reset the stored total energy and refresh the parent, so the
                // project box reflects the new design input either way.
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[0].FeedFlow = 0;

                _project.DesignCondition.useFeed = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();


            }



        }

        /// <summary>
        /// Handles pass 1's permeate in the same way. A positive value is converted and sets
        /// usePermeate; zero or less stores 0 and clears it. While _chkPer1_hover is set, the
        /// handler does nothing.
        /// </summary>
        private void txt_Permeate_1_Leave(object sender, EventArgs e)
        {
            if (_chkPer1_hover) return;
            
            if (double.Parse(txt_Permeate_1.EditValue.ToString()) > 0)
            {
                _project.passList[0].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.usePermeate = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[0].PermeateFlow = 0;

                _project.DesignCondition.usePermeate = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }

        }

        /// <summary>
        /// Handles pass 1's concentrate the same way through useConcentrate. While _chkConc1_hover
        /// is set, the handler does nothing.
        /// </summary>
        private void txt_Conc_1_Leave(object sender, EventArgs e)
        {
            if (_chkConc1_hover) return;
            
            if (double.Parse(txt_Conc_1.EditValue.ToString()) > 0)
            {
                _project.passList[0].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_1.EditValue.ToString()), _project.nowUnit.Flow);

                _project.DesignCondition.useConcentrate = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[0].ConcentrateFlow = 0;

                _project.DesignCondition.useConcentrate = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
        }

        /// <summary>
        /// Handles pass 1's recovery through useRecovery. Unlike the flows, the value is stored
        /// exactly as typed, with no unit conversion. While _chkRec1_hover is set, the handler does
        /// nothing.
        /// </summary>
        private void txt_Rec_1_Leave(object sender, EventArgs e)
        {
            if (_chkRec1_hover) return;
            
            if (double.Parse(txt_Rec_1.EditValue.ToString()) > 0)
            {
                _project.passList[0].Recovery = double.Parse(txt_Rec_1.EditValue.ToString());

  

                _project.DesignCondition.useRecovery = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[0].Recovery = 0;

                _project.DesignCondition.useRecovery = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
        }

        /// <summary>
        /// Handles pass 2's permeate, storing into passList[1] and setting or clearing
        /// usePermeate2. While _chkPer2_hover is set, the handler does nothing.
        /// </summary>
        private void txt_Permeate_2_Leave(object sender, EventArgs e)
        {
            if (_chkPer2_hover) return;
            
            if (double.Parse(txt_Permeate_2.EditValue.ToString()) > 0)
            {
                _project.passList[1].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.usePermeate2 = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[1].PermeateFlow = 0;

                _project.DesignCondition.usePermeate2 = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
        }

        /// <summary>
        /// Handles pass 2's concentrate, storing into passList[1] and setting or clearing
        /// useConcentrate2. While _chkConc2_hover is set, the handler does nothing.
        /// </summary>
        private void txt_Conc_2_Leave(object sender, EventArgs e)
        {
            if (_chkConc2_hover) return;
            
            if (double.Parse(txt_Conc_2.EditValue.ToString()) > 0)
            {
                _project.passList[1].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_2.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.useConcentrate2 = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[1].ConcentrateFlow = 0;

                _project.DesignCondition.useConcentrate2 = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
        }

        /// <summary>
        /// Handles pass 2's recovery, stored unconverted into passList[1], and sets or clears
        /// useRecovery2. While _chkRec2_hover is set, the handler does nothing.
        /// </summary>
        private void txt_Rec_2_Leave(object sender, EventArgs e)
        {
            if (_chkRec2_hover) return;
            
            if (double.Parse(txt_Rec_2.EditValue.ToString()) > 0)
            {
                _project.passList[1].Recovery = double.Parse(txt_Rec_2.EditValue.ToString());

                _project.DesignCondition.useRecovery2 = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[1].Recovery = 0;

                _project.DesignCondition.useRecovery2 = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }


        }

        /// <summary>
        /// Turns pass 2's permeate on or off as a design input. Unchecking stores 0 and clears
        /// usePermeate2. Checking re-reads the box, converts it to storage units and sets the flag.
        /// The _isWriting guard stops loading and saving from triggering it.
        /// </summary>
        private void chkPermeate2_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting) return;
            if (chkPermeate2.Checked == false)
            {
                _project.passList[1].PermeateFlow = 0;

                _project.DesignCondition.usePermeate2 = false;
            }
            else
            {
                // double.Parse throws here if the permeate box does not hold a number when the box
                // is checked.
                _project.passList[1].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.usePermeate2 = true;
            }
                // Both branches reset total energy and refresh the parent.
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Turns pass 2's concentrate on or off as a design input. Unchecked stores 0 and clears
        /// useConcentrate2. Checked re-reads the box, converts it to storage units and sets the
        /// flag. It returns at once while _isWriting is set.
        /// </summary>
        private void chkConcentrate2_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting) return;
            if (chkConcentrate2.Checked == false)
            {
                _project.passList[1].ConcentrateFlow = 0;
                _project.DesignCondition.useConcentrate2 = false;
            }
            else
            {
                _project.passList[1].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_2.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.useConcentrate2 = true;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Turns pass 2's recovery on or off as a design input. Unchecked stores 0 and clears
        /// useRecovery2. Checked stores the box's value unconverted and sets the flag. In both
        /// cases total energy is reset and the parent refreshes, and the handler returns at once
        /// while _isWriting is set.
        /// </summary>
        private void chkRecovery2_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting) return;
            if (chkRecovery2.Checked == false)
            {
                _project.passList[1].Recovery = 0;

                _project.DesignCondition.useRecovery2 = false;
            }
            else
            {
                _project.passList[1].Recovery = double.Parse(txt_Rec_2.EditValue.ToString());
                _project.DesignCondition.useRecovery2 = true;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }
    }
}
