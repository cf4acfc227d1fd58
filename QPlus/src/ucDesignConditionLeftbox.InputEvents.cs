using System;
using System.Drawing;
using System.Windows.Forms;
using QPlusLib;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
namespace QPlus
{
    public partial class ucDesignConditionLeftbox : UserControl
    {
        /// <summary>
        /// Opens the unit dialog modally over the form two parents up; the cast throws
        /// InvalidCastException if _parent._parent is not a Form. The dialog receives the language
        /// source, the parent and this control through SetLanguageAndParent before it is shown, so
        /// that call has to come before ShowDialog, which blocks until the dialog closes.
        /// </summary>
        private void btn_unit_Click(object sender, EventArgs e)
        {
            frmUnitcs frmUnit = new frmUnitcs();
            frmUnit.Owner = (Form)_parent._parent;
            frmUnit.SetLanguageAndParent(_languageParent, this._parent, this);
            frmUnit.ShowDialog();
        }

        /// <summary>
        /// Selects the whole entry on mouse up, so the next keystroke replaces the old value
        /// instead of inserting into it; txtpH_MouseUp and TextEdit_MouseUp do the same for their
        /// boxes.
        /// </summary>
        private void txtTemp_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }

        private void txtpH_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }


        private void TextEdit_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }

        private void label5_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Stores the pass-1 feed flow when focus leaves the box. A disabled box is skipped, which
        /// is how fixed system mode, after DisablePass1Pass2Feed, keeps this handler from
        /// overwriting pass 1. Both branches clear SysPermeateFlow, SysConcentrateFlow,
        /// SysFeedFlow, SysRecovery and TotalEnergy_kwh, so results from the previous calculation
        /// no longer stand against the changed input, then refresh the parent.
        /// </summary>
        private void txt_Feed_1_Leave(object sender, EventArgs e)
        {
            if (!txt_Feed_1.Enabled) return;
            // An empty box or text that is not a number reads as 0, "not given", as in every
            // handler below that tests a box. A null EditValue throws before parsing.
            if (QPlusLib.Q_Conversion.doubleParse(txt_Feed_1.EditValue.ToString()) > 0)
            {             
                // The typed value and nowUnit.Flow go to flowChangeForSave, and its result is what
                // gets stored. The text is parsed a second time here with double.Parse, after the
                // doubleParse test has passed.
                _project.passList[0].FeedFlow = QPlusLib.Q_Conversion.flowChangeForSave(double.Parse(txt_Feed_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.SystemVariables.SysPermeateFlow = 0;
                _project.SystemVariables.SysConcentrateFlow = 0;
                _project.SystemVariables.SysFeedFlow = 0;
                _project.SystemVariables.SysRecovery = 0;
                // useFeed marks the feed flow as a given input; the else branch clears it together
                // with the stored flow, so a zero or blank entry leaves the pass with no feed
                // target.
                _project.DesignCondition.useFeed = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[0].FeedFlow = 0;
                _project.DesignCondition.useFeed = false;
                _project.SystemVariables.SysPermeateFlow = 0;
                _project.SystemVariables.SysConcentrateFlow = 0;
                _project.SystemVariables.SysFeedFlow = 0;
                _project.SystemVariables.SysRecovery = 0;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
        }

        /// <summary>
        /// Same pattern as txt_Feed_1_Leave for the pass-1 permeate flow and usePermeate: a
        /// positive entry is converted with the current flow unit and stored, anything else stores
        /// 0 and clears the flag, and both cases zero the system results and energy before the
        /// refresh.
        /// </summary>
        private void txt_Permeate_1_Leave(object sender, EventArgs e)
        {
            if (!txt_Permeate_1.Enabled) return;
            if (QPlusLib.Q_Conversion.doubleParse(txt_Permeate_1.EditValue.ToString()) > 0)
            {
                _project.passList[0].PermeateFlow = QPlusLib.Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.SystemVariables.SysPermeateFlow = 0;
                _project.SystemVariables.SysConcentrateFlow = 0;
                _project.SystemVariables.SysFeedFlow = 0;
                _project.SystemVariables.SysRecovery = 0;
                _project.DesignCondition.usePermeate = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[0].PermeateFlow = 0;
                _project.SystemVariables.SysPermeateFlow = 0;
                _project.SystemVariables.SysConcentrateFlow = 0;
                _project.SystemVariables.SysFeedFlow = 0;
                _project.SystemVariables.SysRecovery = 0;
                _project.DesignCondition.usePermeate = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
        }

        /// <summary>
        /// Same pattern again for the pass-1 concentrate flow and useConcentrate, skipped while the
        /// box is disabled.
        /// </summary>
        private void txt_Conc_1_Leave(object sender, EventArgs e)
        {
            if (!txt_Conc_1.Enabled) return;
            if (QPlusLib.Q_Conversion.doubleParse(txt_Conc_1.EditValue.ToString()) > 0)
            {
                _project.passList[0].ConcentrateFlow = QPlusLib.Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.SystemVariables.SysPermeateFlow = 0;
                _project.SystemVariables.SysConcentrateFlow = 0;
                _project.SystemVariables.SysFeedFlow = 0;
                _project.SystemVariables.SysRecovery = 0;
                _project.DesignCondition.useConcentrate = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[0].ConcentrateFlow = 0;
                _project.SystemVariables.SysPermeateFlow = 0;
                _project.SystemVariables.SysConcentrateFlow = 0;
                _project.SystemVariables.SysFeedFlow = 0;
                _project.SystemVariables.SysRecovery = 0;
                _project.DesignCondition.useConcentrate = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
        }

        /// <summary>
        /// Stores the pass-1 recovery as typed, with no unit conversion, unlike the flow handlers.
        /// For example, entering 75 stores 75 in passList[0].Recovery and sets useRecovery;
        /// entering 0 or leaving it blank stores 0 and clears the flag.
        /// </summary>
        private void txt_Rec_1_Leave(object sender, EventArgs e)
        {
            if (!txt_Rec_1.Enabled) return;
            if (QPlusLib.Q_Conversion.doubleParse(txt_Rec_1.EditValue.ToString()) > 0)
            {
                _project.passList[0].Recovery = double.Parse(txt_Rec_1.EditValue.ToString());
                // System results are cleared only outside fixed system mode. In that mode
                // SysRecovery was written by txt_Sys_Rec_1_Leave, or SysPermeateFlow by
                // chkSysPermeate, and this edit leaves them in place, since recovery boxes can
                // stay enabled there while the flow boxes are locked.
                if (!_project.DesignCondition.useFixedSystemCalculations)
                {
                    _project.SystemVariables.SysPermeateFlow = 0;
                    _project.SystemVariables.SysConcentrateFlow = 0;
                    _project.SystemVariables.SysFeedFlow = 0;
                    _project.SystemVariables.SysRecovery = 0;
                }
                // useRecovery is one of the flags DisablePass1Pass2Feed counts, so it decides
                // which recovery inputs stay open in fixed system mode.
                _project.DesignCondition.useRecovery = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[0].Recovery = 0;
                if (!_project.DesignCondition.useFixedSystemCalculations)
                {
                    _project.SystemVariables.SysPermeateFlow = 0;
                    _project.SystemVariables.SysConcentrateFlow = 0;
                    _project.SystemVariables.SysFeedFlow = 0;
                    _project.SystemVariables.SysRecovery = 0;
                }
                _project.DesignCondition.useRecovery = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
        }
        /// <summary>
        /// Stores the pass-2 permeate flow. It returns at once while _chkPer2_hover is set, that
        /// is, while the pointer rests on chkPermeate2, so a click on that checkbox is handled by
        /// chkPermeate2_CheckedChanged alone. There is no Enabled test here, unlike pass 1.
        /// </summary>
        private void txt_Permeate_2_Leave(object sender, EventArgs e)
        {
            if (_chkPer2_hover) return;
            // The test is != 0, not > 0 as in pass 1, so a negative entry also counts as given: -5
            // sets usePermeate2 and stores the converted -5.
            if (QPlusLib.Q_Conversion.doubleParse(txt_Permeate_2.EditValue.ToString()) != 0)
            {
                _project.DesignCondition.usePermeate2 = true;
                _project.passList[1].PermeateFlow = QPlusLib.Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow);
            }
            else
            {
                _project.DesignCondition.usePermeate2 = false;
                _project.passList[1].PermeateFlow = 0;
            }
            // Unlike the pass-1 handlers, the reset and refresh sit after the if/else and run once
            // in both cases.
            _project.SystemVariables.SysPermeateFlow = 0;
            _project.SystemVariables.SysConcentrateFlow = 0;
            _project.SystemVariables.SysFeedFlow = 0;
            _project.SystemVariables.SysRecovery = 0;
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Pass-2 concentrate flow, with the same hover gate (_chkConc2_hover), the same != 0 test
        /// and the same reset after the branch.
        /// </summary>
        private void txt_Conc_2_Leave(object sender, EventArgs e)
        {
            if (_chkConc2_hover) return;
            if (QPlusLib.Q_Conversion.doubleParse(txt_Conc_2.EditValue.ToString()) != 0)
            {
                _project.DesignCondition.useConcentrate2 = true;
                _project.passList[1].ConcentrateFlow = QPlusLib.Q_Conversion.flowChangeForSave(double.Parse(txt_Conc_2.EditValue.ToString()), _project.nowUnit.Flow);
            }
            else
            {
                _project.DesignCondition.useConcentrate2 = false;
                _project.passList[1].ConcentrateFlow = 0;
            }
            _project.SystemVariables.SysPermeateFlow = 0;
            _project.SystemVariables.SysConcentrateFlow = 0;
            _project.SystemVariables.SysFeedFlow = 0;
            _project.SystemVariables.SysRecovery = 0;
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Pass-2 recovery, gated by _chkRec2_hover. Like txt_Rec_1_Leave, it stores the typed
        /// value unconverted and keeps the system results while useFixedSystemCalculations is on.
        /// </summary>
        private void txt_Rec_2_Leave(object sender, EventArgs e)
        {
            if (_chkRec2_hover) return;
            if (QPlusLib.Q_Conversion.doubleParse(txt_Rec_2.EditValue.ToString()) != 0)
            {
                _project.DesignCondition.useRecovery2 = true;
                _project.passList[1].Recovery = double.Parse(txt_Rec_2.EditValue.ToString());
            }
            else
            {
                _project.DesignCondition.useRecovery2 = false;
                _project.passList[1].Recovery = 0;
            }
            if (!_project.DesignCondition.useFixedSystemCalculations)
            {
                _project.SystemVariables.SysPermeateFlow = 0;
                _project.SystemVariables.SysConcentrateFlow = 0;
                _project.SystemVariables.SysFeedFlow = 0;
                _project.SystemVariables.SysRecovery = 0;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }


        /// <summary>
        /// Turns the pass-2 permeate target on or off from the checkbox. It returns while
        /// _isWriting is set, so Checked changes made then leave the project as it is.
        /// </summary>
        private void chkPermeate2_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting) return;
            

            if (chkPermeate2.Checked == false)
            {
                // Unchecking clears the stored flow but not the text box, so checking again reads
                // the same typed value back in.
                _project.passList[1].PermeateFlow = 0;
                _project.DesignCondition.usePermeate2 = false;
            }
            else
            {
                // Uses doubleParse rather than double.Parse, so checking the box with a blank or
                // non-numeric entry stores 0 with usePermeate2 true. The system results are not
                // cleared here, only the energy total.
                _project.passList[1].PermeateFlow = QPlusLib.Q_Conversion.flowChangeForSave(QPlusLib.Q_Conversion.doubleParse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.usePermeate2 = true;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Same on/off handling for the pass-2 concentrate flow and useConcentrate2, again gated by
        /// _isWriting.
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
                _project.passList[1].ConcentrateFlow = QPlusLib.Q_Conversion.flowChangeForSave(QPlusLib.Q_Conversion.doubleParse(txt_Conc_2.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.useConcentrate2 = true;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Same on/off handling for the pass-2 recovery, stored without unit conversion.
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
                _project.passList[1].Recovery = QPlusLib.Q_Conversion.doubleParse(txt_Rec_2.EditValue.ToString());
                _project.DesignCondition.useRecovery2 = true;
                // In fixed system mode, a newly enabled pass-2 recovery changes the count that
                // DisablePass1Pass2Feed weighs, so it is rerun to reset which recovery boxes are
                // enabled. For example, with two passes, useRecovery and useRecovery2 true, and
                // useFixedSysRecovery false, it disables chkSysRecovery and txt_Sys_Rec_1.
                if (_project.DesignCondition.useFixedSystemCalculations)
                {
                    DisablePass1Pass2Feed();
                }
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }



        private void panel_3rdPassBox_Paint(object sender, PaintEventArgs e)
        {

        }



        private void lblDesignCondition_Click(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// Opens the default-language dialog modally over the form two parents up; _openFromMainFrm
        /// is set to true before ShowDialog, so the dialog has it from the start.
        /// </summary>
        private void btnLanguage_Click(object sender, EventArgs e)
        {
            frm_selectDefaultLanguage frm_selectDefaultLanguage = new frm_selectDefaultLanguage();
            frm_selectDefaultLanguage.Owner = (Form)_parent._parent;
            frm_selectDefaultLanguage._openFromMainFrm = true;
            frm_selectDefaultLanguage.ShowDialog();

        }

        /// <summary>
        /// Stores pH with no Enabled check and with double.Parse rather than doubleParse, so a
        /// blank box or text that is not a number raises FormatException instead of reading as 0.
        /// Only the energy total is cleared; the system flows stay.
        /// </summary>
        private void txtpH_Leave(object sender, EventArgs e)
        {
            _project.DesignCondition.ph = Double.Parse(txtpH.EditValue.ToString());
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Stores the pass-1 membrane age straight from the box; unlike the other inputs it neither
        /// clears results nor refreshes the parent. txtMembraneAge2_Leave does the same for pass 2.
        /// </summary>
        private void txtMembraneAge1_Leave(object sender, EventArgs e)
        {
            _project.passList[0].MembraneAge = double.Parse(txtMembraneAge1.EditValue.ToString());
        }

        private void txtMembraneAge2_Leave(object sender, EventArgs e)
        {
            _project.passList[1].MembraneAge = double.Parse(txtMembraneAge2.EditValue.ToString());
        }
        /// <summary>
        /// Each MouseHover/MouseLeave pair below keeps one flag true while the pointer rests on its
        /// checkbox. MouseHover fires only after the pointer has paused over the control, and
        /// MouseLeave clears the flag when it moves off. The pass-2 flags are read by the pass-2
        /// Leave handlers above.
        /// </summary>
        private void chkRecovery_MouseHover(object sender, EventArgs e)
        {
            _chkRec1_hover = true;
        }

        private void chkRecovery_MouseLeave(object sender, EventArgs e)
        {
            _chkRec1_hover = false;
        }

        private void chkConcentrate_MouseHover(object sender, EventArgs e)
        {
            _chkConc1_hover = true;
        }

        private void chkConcentrate_MouseLeave(object sender, EventArgs e)
        {
            _chkConc1_hover = false;
        }

        private void chkPermeate_MouseHover(object sender, EventArgs e)
        {
            _chkPer1_hover = true;
        }

        private void chkPermeate_MouseLeave(object sender, EventArgs e)
        {
            _chkPer1_hover = false;
        }

        private void chkFeed_MouseHover(object sender, EventArgs e)
        {
            _chkFeed1_hover = true;
        }

        private void chkFeed_MouseLeave(object sender, EventArgs e)
        {
            _chkFeed1_hover = false;
        }

        private void chkPermeate2_MouseHover(object sender, EventArgs e)
        {
            _chkPer2_hover = true;
        }

        private void chkPermeate2_MouseLeave(object sender, EventArgs e)
        {
            _chkPer2_hover = false;
        }

        private void chkConcentrate2_MouseHover(object sender, EventArgs e)
        {
            _chkConc2_hover = true;
        }

        private void chkConcentrate2_MouseLeave(object sender, EventArgs e)
        {
            _chkConc2_hover = false;
        }

        private void chkRecovery2_MouseHover(object sender, EventArgs e)
        {
            _chkRec2_hover = true;
        }

        private void chkRecovery2_MouseLeave(object sender, EventArgs e)
        {
            _chkRec2_hover = false;
        }

        private void chkPermeate3_MouseHover(object sender, EventArgs e)
        {
            _chkPer3_hover = true;
        }

        private void chkPermeate3_MouseLeave(object sender, EventArgs e)
        {
            _chkPer3_hover = false;
        }

        private void chkconcentrate3_MouseHover(object sender, EventArgs e)
        {
            _chkConc3_hover = true;
        }

        private void chkconcentrate3_MouseLeave(object sender, EventArgs e)
        {
            _chkConc3_hover = false;
        }

        private void chkRecovery3_MouseHover(object sender, EventArgs e)
        {
            _chkRec3_hover = true;
        }

        private void chkRecovery3_MouseLeave(object sender, EventArgs e)
        {
            _chkRec3_hover = false;
        }



        /// <summary>
        /// Both buttons pass a fixed key string to _parent.openform, which picks the window to
        /// open.
        /// </summary>
        private void btnWaterSource_Click(object sender, EventArgs e)
        {
            _parent.openform("_windowDesignCondition");
        }

        private void btnWaterType_Click(object sender, EventArgs e)
        {
            _parent.openform("_windowFeedWaterInformation");
        }

        private void panelFwwdWaterInput_Paint(object sender, PaintEventArgs e)
        {

        }



        private void chkPermeate3_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        private void chkconcentrate3_CheckedChanged(object sender, EventArgs e)
        {
           
        }

        private void chkRecovery3_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        private void txt_Permeate_3_Leave(object sender, EventArgs e)
        {
            
        }

        private void txt_Conc_3_Leave(object sender, EventArgs e)
        {
         
        }

        private void txt_Rec_3_Leave(object sender, EventArgs e)
        {
       
        }


        /// <summary>
        /// Stores the system recovery target. A positive entry is stored as typed in SysRecovery
        /// and switches on useFixedSystemCalculations, which makes the recovery Leave handlers keep
        /// the system results; zero, blank or non-numeric input stores 0 and switches it off.
        /// useFixedSysRecovery is not touched here. chkSysPermeate_CheckedChanged and
        /// DisablePass1Pass2Feed can disable this box, and leaving it then changes nothing.
        /// </summary>
        private void txt_Sys_Rec_1_Leave(object sender, EventArgs e)
        {
            if (!txt_Sys_Rec_1.Enabled) return;
            if (QPlusLib.Q_Conversion.doubleParse(txt_Sys_Rec_1.EditValue.ToString()) > 0)
            {
                _project.SystemVariables.SysRecovery = double.Parse(txt_Sys_Rec_1.EditValue.ToString());
                _project.DesignCondition.useFixedSystemCalculations = true;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.SystemVariables.SysRecovery = 0;
                _project.DesignCondition.useFixedSystemCalculations = false;
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
        }

        /// <summary>
        /// Switches fixed system permeate on or off; it returns early while _isWriting is set.
        /// Turning it on needs checkRecircSplitUnit to pass. Then SysPermeateFlow takes the
        /// converted value from txt_Sys_Permeate_1, that box is enabled, and DisablePass1Pass2Feed
        /// locks the pass flow inputs.
        /// </summary>
        private void chkSysPermeate_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting) return;

            if (chkSysPermeate.Checked == false)
            {
                // Turning it off clears both fixed flags and disables both system boxes, yet still
                // copies their current values into SysRecovery and SysPermeateFlow; double.Parse
                // throws if either box does not hold a number. EnablePass1Pass2Feed then reopens
                // the pass inputs whose checkboxes are checked.
                _project.DesignCondition.useFixedSystemCalculations = false;
                txt_Sys_Rec_1.Enabled = false;
                _project.DesignCondition.useFixedSysRecovery = false;
                _project.SystemVariables.SysRecovery = double.Parse(txt_Sys_Rec_1.EditValue.ToString());
                _project.SystemVariables.SysPermeateFlow = QPlusLib.Q_Conversion.flowChangeForSave(double.Parse(txt_Sys_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);
                txt_Sys_Permeate_1.Enabled = false;
                _project.DesignCondition.useFixedSysPermeate = false;
                EnablePass1Pass2Feed();
            }
            else
            {
                // checkRecircSplitUnit shows its own message on failure, so the else branch only
                // has to undo the check.
                if(checkRecircSplitUnit())
                {
                    _project.SystemVariables.SysPermeateFlow = QPlusLib.Q_Conversion.flowChangeForSave(double.Parse(txt_Sys_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);
                    _project.DesignCondition.useFixedSystemCalculations = true;
                    txt_Sys_Permeate_1.Enabled = true;
                    _project.DesignCondition.useFixedSysPermeate = true;
                    DisablePass1Pass2Feed();
                }
                else
                {
                    // Setting Checked back to false raises CheckedChanged again, so the unchecked
                    // branch above runs, refresh included, before the lines below repeat the same
                    // stores and disables and the refresh at the end runs a second time.
                    chkSysPermeate.Checked = false;
                    _project.SystemVariables.SysPermeateFlow = QPlusLib.Q_Conversion.flowChangeForSave(double.Parse(txt_Sys_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);          
                    txt_Sys_Permeate_1.Enabled = false;
                    _project.DesignCondition.useFixedSysPermeate = false;

                    _project.DesignCondition.useFixedSystemCalculations = false;
                    txt_Sys_Rec_1.Enabled = false;
                    _project.DesignCondition.useFixedSysRecovery = false;
                    EnablePass1Pass2Feed();

                }
            }

            // Both paths end by clearing the energy total and refreshing; the other system
            // variables are not cleared here.
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Checks that every split and recirculation value in use is given in percent, as fixed
        /// system permeate requires. It returns false after showing the message for the first value
        /// that fails, and true when none fails. A value counts as in use only when it is above 0,
        /// and split values are skipped when useBypass is true.
        /// </summary>
        private bool checkRecircSplitUnit()
        {
            // Each message field gets its English default only while it is null or empty, so text
            // already stored there is used as it is.
            if (string.IsNullOrEmpty(_sysPermErrorMsg1))
            {
                _sysPermErrorMsg1 = "Partial split without bypass should be in % for a fixed system permeate. Please change partial split unit and try again.";
            }
            if (string.IsNullOrEmpty(_sysPermErrorMsg2))
            {
                _sysPermErrorMsg2 = "Simple split without bypass should be in % for a fixed system permeate. Please change simple split unit and try again.";
            }
            if (string.IsNullOrEmpty(_sysPermErrorMsg3))
            {
                _sysPermErrorMsg3 = "Concentrate recirculation should be in % for a fixed system permeate. Please change Concentrate recirculation unit and try again.";
            }
            if (string.IsNullOrEmpty(_sysPermErrorMsg4))
            {
                _sysPermErrorMsg4 = "Permeate recirculation should be in % for a fixed system permeate. Please change Permeate recirculation unit and try again.";
            }

            // Pass-1 permeate split and pass-2 recirculation are checked only when pass 2 is in
            // use. Example: usePass true, Partial 10, useBypass false and a PartialValueType other
            // than Percent shows _sysPermErrorMsg1 and returns false before any other check runs.
            if (_project.passList[1].usePass == true)
            {
                if(_project.passList[0].PermeateSplitInfo.Partial > 0)
                {
                    if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                    {
                        if (_project.passList[0].PermeateSplitInfo.PartialValueType != QPlusLib.ValueType.Percent)
                        {
                            MessageBox.Show(_sysPermErrorMsg1);
                            return false;
                        }
                    }
                }
                if(_project.passList[0].PermeateSplitInfo.Simple > 0)
                {
                    if(_project.passList[0].PermeateSplitInfo.useBypass == false)
                    {
                        if (_project.passList[0].PermeateSplitInfo.SimpleValueType != QPlusLib.ValueType.Percent)
                        {
                            MessageBox.Show(_sysPermErrorMsg2);
                            return false;
                        }
                    }
                }
                // Pass-2 recirculation reuses messages 3 and 4, the same ones shown for pass 1
                // below.
                if(_project.passList[1].RecirculationInfo.Concentrate > 0)
                {
                    if (_project.passList[1].RecirculationInfo.ConcentrateValueType != QPlusLib.ValueType.Percent)
                    {
                        MessageBox.Show(_sysPermErrorMsg3);
                        return false;
                    }
                }
                if (_project.passList[1].RecirculationInfo.Permeate > 0)
                {
                    if (_project.passList[1].RecirculationInfo.PermeateValueType != QPlusLib.ValueType.Percent)
                    {
                        MessageBox.Show(_sysPermErrorMsg4);
                        return false;
                    }
                }
            }

            // Pass-1 recirculation is checked for single-pass and two-pass projects alike.
            if(_project.passList[0].RecirculationInfo.Concentrate > 0)
            {
                if(_project.passList[0].RecirculationInfo.ConcentrateValueType != QPlusLib.ValueType.Percent)
                {
                    MessageBox.Show(_sysPermErrorMsg3);
                    return false;
                }
            }

            if (_project.passList[0].RecirculationInfo.Permeate > 0)
            {
                if (_project.passList[0].RecirculationInfo.PermeateValueType != QPlusLib.ValueType.Percent)
                {
                    MessageBox.Show(_sysPermErrorMsg4);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Locks the flow inputs of pass 1 (feed, concentrate, permeate) and pass 2 (concentrate,
        /// permeate), then decides which recovery inputs stay open from how many recovery targets
        /// are already set. The Checked state of the flow checkboxes is left unchanged, which lets
        /// EnablePass1Pass2Feed reopen exactly the checked ones later.
        /// </summary>
        private void DisablePass1Pass2Feed()
        {
            chkFeed.Enabled = false;
            txt_Feed_1.Enabled = false;
            chkConcentrate.Enabled = false;
            txt_Conc_1.Enabled = false;
            chkPermeate.Enabled = false;
            txt_Permeate_1.Enabled = false;
            chkConcentrate2.Enabled = false;
            txt_Conc_2.Enabled = false;
            chkPermeate2.Enabled = false;
            txt_Permeate_2.Enabled = false;

            // trueCounter counts the set flags among useRecovery, useRecovery2 and
            // useFixedSysRecovery, so it runs from 0 to 3; the check flags record which ones are
            // set.
            int trueCounter = 0;
            bool checkRec1 = false;
            bool checkRec2 = false;
            bool checkSysRec = false;
            if (_project.DesignCondition.useRecovery) //recovery
            {
                trueCounter += 1;
                checkRec1 = true;
            }
            else
            {
                checkRec1 = false;
            }
            if (_project.DesignCondition.useRecovery2)
            {
                trueCounter += 1;
                checkRec2 = true;
            }
            else
            {
                checkRec2 = false;
            }
            if (_project.DesignCondition.useFixedSysRecovery) //system recovery
            {
                trueCounter += 1;
                checkSysRec = true;
            }
            else
            {
                checkSysRec = false;
            }
            // With one pass (passList[1].usePass false), only recovery 1 and system recovery are
            // weighed. No branch here handles a count of 2 or 3, so in those cases the recovery
            // controls keep whatever Enabled state they had.
            if(!_project.passList[1].usePass) //single pass
            {
                // With none set, both choices are opened and chkRecovery is unchecked if it was
                // checked, so no recovery target starts out selected.
                if(trueCounter == 0)
                {
                    checkRec1 = false;
                    checkSysRec = false;
                    chkRecovery.Enabled = true;
                    chkSysRecovery.Enabled = true;
                    txt_Rec_1.Enabled = true;
                    txt_Sys_Rec_1.Enabled = true;
                    if (chkRecovery.Checked)
                    {
                        chkRecovery.Checked = false;
                    }
                    txt_Rec_1.BackColor = Color.White;
                }
                // With one set, its own inputs stay open and the other choice is closed; for
                // example, useFixedSysRecovery alone enables txt_Sys_Rec_1 and disables txt_Rec_1.
                // If the one set flag is useRecovery2, which this branch does not weigh, both
                // choices are opened.
                if(trueCounter == 1)
                {
                    if(checkRec1)    //recovery
                    {
                        chkRecovery.Enabled = true;
                        txt_Rec_1.Enabled = true;
                        chkSysRecovery.Enabled = false;
                        txt_Sys_Rec_1.Enabled = false;
                    }
                    else if(checkSysRec) //system recovery
                    {
                        chkSysRecovery.Enabled = true;
                        txt_Sys_Rec_1.Enabled = true;
                        chkRecovery.Enabled = false;
                        txt_Rec_1.Enabled = false;
                    }
                    else
                    {
                        checkRec1 = false;
                        checkSysRec = false;
                        chkRecovery.Enabled = true;
                        chkSysRecovery.Enabled = true;
                        txt_Rec_1.Enabled = true;
                        txt_Sys_Rec_1.Enabled = true;
                        txt_Rec_1.BackColor = Color.White;
                    }
                }

            }
            else
            {
                
                // With two passes and none set, all three recovery inputs are opened and both pass
                // recovery boxes are reset to a white background.
                if (trueCounter == 0)
                {
                    checkRec1 = false;
                    checkRec2 = false;
                    checkSysRec = false;
                    chkRecovery.Enabled = true;
                    chkRecovery2.Enabled = true;
                    chkSysRecovery.Enabled = true;
                    txt_Rec_1.Enabled = true;
                    txt_Rec_2.Enabled = true;
                    txt_Sys_Rec_1.Enabled = true;
                    txt_Rec_1.BackColor = Color.White;
                    txt_Rec_2.BackColor = Color.White;
                }
                // With one set, the three if/else blocks below only ever enable, and together they
                // open all three recovery inputs whichever flag is set. Trace with only
                // useRecovery2: the first else opens system recovery and recovery 2, the second
                // block opens recovery 2, and the third else opens recovery 1 and 2.
                if (trueCounter == 1)
                {
                    if (checkRec1)    //recovery 1
                    {
                        chkRecovery.Enabled = true;
                        txt_Rec_1.Enabled = true;
                    }
                    else //system recovery
                    {
                        chkSysRecovery.Enabled = true;
                        txt_Sys_Rec_1.Enabled = true;

                        //pass 2
                        chkRecovery2.Enabled = true;
                        txt_Rec_2.Enabled = true;
                    }

                    if(checkRec2) //recovery 2
                    {
                        chkRecovery2.Enabled = true;
                        txt_Rec_2.Enabled = true;
                    }
                    else
                    {
                        //pass 1
                        chkSysRecovery.Enabled = true;
                        txt_Sys_Rec_1.Enabled = true;

                        chkRecovery.Enabled = true;
                        txt_Rec_1.Enabled = true;
                    }

                    if(checkSysRec) //system recovery
                    {
                        chkSysRecovery.Enabled = true;
                        txt_Sys_Rec_1.Enabled = true;
                    }
                    else
                    {
                        chkRecovery.Enabled = true;
                        txt_Rec_1.Enabled = true;
                        chkRecovery2.Enabled = true;
                        txt_Rec_2.Enabled = true;
                    }
                }
                // With two set, each recovery input is open only if its own flag is set, so the
                // third one is closed. Example: useRecovery and useFixedSysRecovery true gives
                // txt_Rec_1 and txt_Sys_Rec_1 enabled and txt_Rec_2 disabled. With all three set
                // there is no branch, and the states stay as they were.
                if (trueCounter == 2)  //pass1, pass2
                {
                    if (checkRec1)    //recovery 1
                    {
                        chkRecovery.Enabled = true;
                        txt_Rec_1.Enabled = true;
                    }
                    else
                    {
                        chkRecovery.Enabled = false;
                        txt_Rec_1.Enabled = false;
                    }

                    if (checkRec2) //recovery 2
                    {
                        chkRecovery2.Enabled = true;
                        txt_Rec_2.Enabled = true;
                    }
                    else
                    {
                        chkRecovery2.Enabled = false;
                        txt_Rec_2.Enabled = false;
                    }

                    if(checkSysRec)
                    {
                        chkSysRecovery.Enabled = true;
                        txt_Sys_Rec_1.Enabled = true;

                    }
                    else
                    {
                        chkSysRecovery.Enabled = false;
                        txt_Sys_Rec_1.Enabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Reopens pass-1 and pass-2 inputs, but only those whose checkbox is checked; an unchecked
        /// pair keeps its current Enabled state, so one disabled by DisablePass1Pass2Feed stays
        /// disabled. Recovery 1 and 2 are included here, but the system recovery and system
        /// permeate boxes are not.
        /// </summary>
        private void EnablePass1Pass2Feed()
        {
            if (chkFeed.Checked)
            {
                chkFeed.Enabled = true;
                txt_Feed_1.Enabled = true;
            }

            if (chkConcentrate.Checked)
            {
                chkConcentrate.Enabled = true;
                txt_Conc_1.Enabled = true;
            }

            if (chkRecovery.Checked)
            {
                chkRecovery.Enabled = true;
                txt_Rec_1.Enabled = true;
            }

            if (chkPermeate.Checked)
            {
                chkPermeate.Enabled = true;
                txt_Permeate_1.Enabled = true;
            }

            if (chkConcentrate2.Checked)
            {
                chkConcentrate2.Enabled = true;
                txt_Conc_2.Enabled = true;
            }

            if (chkRecovery2.Checked)
            {
                chkRecovery2.Enabled = true;
                txt_Rec_2.Enabled = true;
            }

            if (chkPermeate2.Checked)
            {
                chkPermeate2.Enabled = true;
                txt_Permeate_2.Enabled = true;
            }
        }
    }
}
