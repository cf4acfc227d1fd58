/*
 * Refreshes the left-hand design-condition panel from _project and writes derived flows back into
 * it. The work runs in stages: display colours and units, the pass-1
 * feed/permeate/concentrate/recovery check boxes, the pass-1 flows, the pass-2 flows and the
 * system totals, and finally the average flux. Pass-1 flows either come straight from the flagged
 * inputs, or, with fixed system calculations, are solved backwards from the fixed system permeate
 * (and recovery) using recirculation and split ratios. Pass 2 is fed by the pass-1 permeate left
 * after the split and recirculation. The system totals come from stored values, from
 * SystemFlowRate, or from the fixed targets. Several DesignCondition flags, pass flows and the
 * fields _split_gpd_pass1, _split_gpd_pass2, _chkFeed, _chkPer, _chkConc and _chkRec are changed
 * as side effects, so later readers of _project see the recomputed state.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraEditors;

using QPlusLib;
using ValueType = QPlusLib.ValueType;

namespace QPlus
{
    public partial class ucDesignConditionLeftbox : UserControl
    {
        /// <summary>
        /// Expects passList to have at least three entries, because indexes 0, 1 and 2 are read and
        /// written. passList[1] is cast with "as QpassInfo"; if that element is not a QpassInfo the
        /// cast yields null and the usePass access throws, which the catch below reports in a
        /// message box. Any exception ends the refresh at the stage where it happened.
        /// </summary>
        internal void updateProjectInfo()
        {
            // Console trace marking entry; the matching "ended" line is written after the
            // try/catch, so it appears even when an exception was caught.
            Console.WriteLine("leftpanel updateProjectInfo called");
            // _isWriting stays true while controls are being filled. It is cleared at the end of
            // the try block, so any new early exit added inside the try must clear it too.
            this._isWriting = true;
            // The average flux of all three passes is zeroed before the recomputation at the end.
            // Until then, any flux shown from _project reads zero.
            _project.passList[0].AverageFlux = 0;
            _project.passList[1].AverageFlux = 0;
            _project.passList[2].AverageFlux = 0;

            // Step marker appended to the error message in the catch, so a failure report shows
            // roughly which stage of the refresh threw.
            string Test = "0";

            try
            {
                // The water-type combo box is reloaded before any value is written into the other
                // controls.
                loadWaterTypesToCombobox();

                // Fixed panel colours are reapplied on each refresh, so theme changes made
                // elsewhere to these three controls are overwritten here.
                BackColor = Color.FromArgb(255, 236, 236, 236);
                right1pxBorder.BackColor = Color.FromArgb(255, 211, 212, 213);
                panelFwwdWaterInput.BackColor = Color.FromArgb(255, 227, 227, 227);

                Test = "1";
                //operating condition
                if (_project.nowUnit.temperature == TempType.celcius)
                {
                    // The stored design temperature is treated as Celsius; it is shown unchanged
                    // when the current unit is Celsius.
                    txtTemp.EditValue = _project.DesignCondition.temperature;
                    lbl_unitTemp.Text = "℃";
                }
                else
                {
                    // Only the displayed value is converted with CtoF. DesignCondition.temperature
                    // itself is left in Celsius.
                    txtTemp.EditValue = Q_Conversion.CtoF(_project.DesignCondition.temperature);
                    lbl_unitTemp.Text = "℉";
                }

                // pH is shown as stored, with no unit conversion.
                txtpH.EditValue = _project.DesignCondition.ph;

                Test = "2";
                // Pass-1 membrane age is shown whether or not the later passes are in use.
                txtMembraneAge1.EditValue = _project.passList[0].MembraneAge;

                // The pass-2 age and flux boxes are editable only when pass 2 is in use; otherwise
                // they are greyed and their previous contents are left as they were.
                if ((_project.passList[1] as QpassInfo).usePass)
                {
                    txtMembraneAge2.Enabled = true;
                    txtMembraneAge2.BackColor = Color.White;

                    txtMembraneAge2.EditValue = _project.passList[1].MembraneAge;
                    // passList[1].AverageFlux was zeroed at the start, so this shows zero until
                    // the flux recalculation near the end overwrites txtAverageFlux2.
                    txtAverageFlux2.EditValue = Q_Conversion.fluxChangeForPrint(_project.passList[1].AverageFlux, _project.nowUnit.Flux, false);
                }
                else
                {
                    // Disabled boxes get a grey background instead of white, matching the other
                    // disabled inputs set below.
                    txtMembraneAge2.Enabled = false;
                    txtMembraneAge2.BackColor = Color.FromArgb(224, 224, 224);
                }

                Test = "3";

                // The flow unit text is computed once from nowUnit.Flow and copied to every flow
                // label, so all flow boxes on the panel share one unit.
                lbl_unitFlow1.Text = Q_Conversion.flowConvert(_project.nowUnit.Flow);
                lbl_unitFlow2.Text = lbl_unitFlow1.Text;
                lbl_unitFlow3.Text = lbl_unitFlow1.Text;
                lbl_unitFlow4.Text = lbl_unitFlow1.Text;
                lbl_unitflow_5.Text = lbl_unitFlow1.Text;
                lbl_unitSysFlow1.Text = lbl_unitFlow1.Text;
                lbl_unitSysFlow2.Text = lbl_unitFlow1.Text;
                lbl_unitSysFlow3.Text = lbl_unitFlow1.Text;
                lbl_unit_flow_8.Text = lbl_unitFlow1.Text;

                // Both flux labels show the enum name of the current flux unit via ToString.
                lbl_unit_flux1.Text = _project.nowUnit.Flux.ToString();
                lbl_unit_flux2.Text = _project.nowUnit.Flux.ToString();

                //--------------------------------------------------------------------
                //pass1 계산
                //--------------------------------------------------------------------
                Test = "4";
                // ChkCount counts how many of the four pass-1 quantities (feed, permeate,
                // concentrate, recovery) are flagged in DesignCondition. The branches below choose
                // which check boxes are checked and enabled from this count. The _chk fields
                // mirror the same four flags for use elsewhere in the class.
                int ChkCount = 0;

                if (_project.DesignCondition.useFeed)
                {
                    ChkCount++;
                    // Mirror of DesignCondition.useFeed kept in a field; the check box state
                    // itself is set further down.
                    _chkFeed = true;
                }
                else
                {
                    // Cleared so a previous refresh cannot leave a stale true value.
                    _chkFeed = false;
                }

                if (_project.DesignCondition.usePermeate)
                {
                    ChkCount++;
                    // Mirror of DesignCondition.usePermeate.
                    _chkPer = true;
                }
                else
                {
                    // Cleared when permeate is not flagged.
                    _chkPer = false;
                }

                if (_project.DesignCondition.useConcentrate)
                {
                    ChkCount++;
                    // Mirror of DesignCondition.useConcentrate.
                    _chkConc = true;
                }
                else
                {
                    // Cleared when concentrate is not flagged.
                    _chkConc = false;
                }

                if (_project.DesignCondition.useRecovery)
                {
                    ChkCount++;
                    // Mirror of DesignCondition.useRecovery.
                    _chkRec = true;
                }
                else
                {
                    // Cleared when recovery is not flagged.
                    _chkRec = false;
                }

                // No pass-1 quantity is flagged: all four boxes are unchecked. When not in
                // fixed-system mode, every input is enabled so the user can choose any two.
                if (ChkCount == 0)
                {
                    //위에 모든 조건이 체크되지 않았고..
                    this.chkFeed.Checked = false;
                    // The unchecking happens even in fixed-system mode; only the enabling below
                    // depends on that mode.
                    this.chkPermeate.Checked = false;
                    this.chkConcentrate.Checked = false;
                    this.chkRecovery.Checked = false;
                    // In fixed-system mode the enable state is left for DisablePass1Pass2Feed and
                    // the fixed branches to decide.
                    if (!_project.DesignCondition.useFixedSystemCalculations)
                    {
                        this.chkFeed.Enabled = true;
                        this.txt_Feed_1.Enabled = true;
                        this.txt_Feed_1.BackColor = Color.White;
                        this.chkPermeate.Enabled = true;
                        this.txt_Permeate_1.Enabled = true;
                        this.txt_Permeate_1.BackColor = Color.White;
                        this.chkConcentrate.Enabled = true;
                        this.txt_Conc_1.Enabled = true;
                        this.txt_Conc_1.BackColor = Color.White;
                        this.chkRecovery.Enabled = true;
                        this.txt_Rec_1.Enabled = true;
                        this.txt_Rec_1.BackColor = Color.White;
                    }
                }

                // Exactly one quantity is flagged: that one is checked, the other three are
                // unchecked, and outside fixed-system mode all four stay enabled so a second one
                // can still be picked.
                if (ChkCount == 1)
                {
                    //위에 모든 조건중 1개만을 체크가 되어있다면
                    if (_project.DesignCondition.useFeed == true)
                    {
                        //feed 조건
                        this.chkFeed.Checked = true;
                    }
                    else
                    {
                        // Feed is not the flagged quantity, so it is unchecked but stays enabled
                        // for selection.
                        this.chkFeed.Checked = false;
                    }
                    if (_project.DesignCondition.usePermeate == true)
                    {
                        this.chkPermeate.Checked = true;
                    }
                    else
                    {
                        // Permeate unchecked when it is not the single flagged quantity.
                        this.chkPermeate.Checked = false;
                    }
                    if (_project.DesignCondition.useConcentrate == true)
                    {
                        this.chkConcentrate.Checked = true;
                    }
                    else
                    {
                        // Concentrate unchecked when it is not the single flagged quantity.
                        this.chkConcentrate.Checked = false;
                    }
                    if (_project.DesignCondition.useRecovery == true)
                    {
                        this.chkRecovery.Checked = true;
                    }
                    else
                    {
                        // Recovery unchecked when it is not the single flagged quantity.
                        this.chkRecovery.Checked = false;
                    }

                    // Same enabling as the zero-count case; it is skipped in fixed-system mode.
                    if (!_project.DesignCondition.useFixedSystemCalculations)
                    {
                        this.chkFeed.Enabled = true;
                        this.txt_Feed_1.Enabled = true;
                        this.txt_Feed_1.BackColor = Color.White;
                        this.chkPermeate.Enabled = true;
                        this.txt_Permeate_1.Enabled = true;
                        this.txt_Permeate_1.BackColor = Color.White;
                        this.chkConcentrate.Enabled = true;
                        this.txt_Conc_1.Enabled = true;
                        this.txt_Conc_1.BackColor = Color.White;
                        this.chkRecovery.Enabled = true;
                        this.txt_Rec_1.Enabled = true;
                        this.txt_Rec_1.BackColor = Color.White;
                    }
                }

                // Exactly two quantities are flagged, which is the pair the flow balance is solved
                // from, so the two flagged inputs are checked and enabled and the other two are
                // disabled. A count of three or four matches none of these branches, and the boxes
                // then keep whatever state they already had.
                if (ChkCount == 2)
                {
                    if (_project.DesignCondition.useFeed == true)
                    {
                        //feed 조건
                        this.chkFeed.Checked = true;
                        // The flagged input is enabled only outside fixed-system mode; in fixed
                        // mode only the check state is set.
                        if (!_project.DesignCondition.useFixedSystemCalculations)
                        {
                            this.chkFeed.Enabled = true;
                            this.txt_Feed_1.Enabled = true;
                            this.txt_Feed_1.BackColor = Color.White;
                        }
                    }
                    else
                    {
                        // Feed, permeate and concentrate are disabled when not flagged, whatever
                        // the fixed-system mode.
                        this.chkFeed.Enabled = false;
                        this.chkFeed.Checked = false;
                        this.txt_Feed_1.Enabled = false;
                    }
                    if (_project.DesignCondition.usePermeate == true)
                    {
                        this.chkPermeate.Checked = true;

                        if (!_project.DesignCondition.useFixedSystemCalculations)
                        {
                            this.chkPermeate.Enabled = true;
                            this.txt_Permeate_1.Enabled = true;
                            this.txt_Permeate_1.BackColor = Color.White;
                        }
                    }
                    else
                    {
                        // Unflagged permeate is disabled and unchecked.
                        this.chkPermeate.Enabled = false;
                        this.chkPermeate.Checked = false;
                        this.txt_Permeate_1.Enabled = false;
                    }
                    if (_project.DesignCondition.useConcentrate == true)
                    {
                        this.chkConcentrate.Checked = true;
                        if (!_project.DesignCondition.useFixedSystemCalculations)
                        {
                            this.chkConcentrate.Enabled = true;
                            this.txt_Conc_1.Enabled = true;
                            this.txt_Conc_1.BackColor = Color.White;
                        }
                    }
                    else
                    {
                        // Unflagged concentrate is disabled and unchecked.
                        this.chkConcentrate.Enabled = false;
                        this.chkConcentrate.Checked = false;
                        this.txt_Conc_1.Enabled = false;
                    }
                    if (_project.DesignCondition.useRecovery == true)
                    {
                        this.chkRecovery.Checked = true;
                        if (!_project.DesignCondition.useFixedSystemCalculations)
                        {
                            this.chkRecovery.Enabled = true;
                            this.txt_Rec_1.Enabled = true;
                            this.txt_Rec_1.BackColor = Color.White;
                        }
                    }
                    else
                    {
                        // Unlike the other three, an unflagged recovery is disabled only outside
                        // fixed-system mode; in fixed mode its box is left as it was.
                        if (!_project.DesignCondition.useFixedSystemCalculations)
                        {
                            this.chkRecovery.Enabled = false;
                            this.chkRecovery.Checked = false;
                            this.txt_Rec_1.Enabled = false;
                        }
                    }
                }
                //FIX SYSTEM
                if (_project.DesignCondition.useFixedSystemCalculations == true)
                {

                    // In fixed-system mode DisablePass1Pass2Feed runs before the system permeate
                    // and recovery boxes are set from their own flags.
                    DisablePass1Pass2Feed();

                    if (_project.DesignCondition.useFixedSysPermeate == true)
                    {
                        // A fixed system permeate target makes the system permeate box checked and
                        // editable.
                        chkSysPermeate.Checked = true;
                        txt_Sys_Permeate_1.Enabled = true;
                    }
                    else
                    {
                        // Without a fixed system permeate target, the system permeate input is
                        // unchecked and locked.
                        chkSysPermeate.Checked = false;
                        txt_Sys_Permeate_1.Enabled = false;
                    }
                    if (_project.DesignCondition.useFixedSysRecovery == true)
                    {
                        // A fixed system recovery target makes its box checked and editable. There
                        // is no else branch, so an unflagged system recovery keeps its previous
                        // box state.
                        chkSysRecovery.Checked = true;
                        txt_Sys_Rec_1.Enabled = true;
                    }
                }
                else
                {
                    // Outside fixed-system mode, both system target inputs are unchecked and
                    // disabled, because system values are then derived rather than entered.
                    chkSysPermeate.Checked = false;
                    txt_Sys_Permeate_1.Enabled = false;
                    chkSysRecovery.Checked = false;
                    txt_Sys_Rec_1.Enabled = false;
                }

                // Counts recovery targets that are both flagged and positive: pass-1 recovery,
                // pass-2 recovery and fixed system recovery, giving 0 to 3. The fixed-system
                // branches below use it to choose a formula. For example, useRecovery with
                // Recovery 75 plus useFixedSysRecovery with SysRecovery 60 gives 2. A flagged
                // target with a zero value is not counted.
                int FixPassRecoveryCount = 0;


                if (_project.DesignCondition.useRecovery && _project.passList[0].Recovery > 0)
                {
                    FixPassRecoveryCount++;
                }

                if (_project.DesignCondition.useRecovery2 && _project.passList[1].Recovery > 0)
                {
                    FixPassRecoveryCount++;
                }

                if (_project.DesignCondition.useFixedSysRecovery && _project.SystemVariables.SysRecovery > 0)
                {
                    FixPassRecoveryCount++;
                }


                // Diagnostic dump of the stored pass-1 flows to the console before they are
                // recomputed; it affects nothing else.
                var passlist = new List<string>();
                passlist.Add($"this.passList[0].FeedFlow.ToString():{_project.passList[0].FeedFlow.ToString()}");
                passlist.Add($"this.passList[0].PermeateFlow.ToString():{_project.passList[0].PermeateFlow.ToString()}");
                passlist.Add($"this.passList[0].Recovery.ToString():{_project.passList[0].Recovery.ToString()}");
                passlist.Add($"this.passList[0].ConcentrateFlow.ToString():{_project.passList[0].ConcentrateFlow.ToString()}");

                Console.WriteLine(string.Join(Environment.NewLine, passlist));

                // Working pass-1 values: three flows in the stored flow unit and recovery in
                // percent (0–100). Unflagged entries stay zero, and Flowrate receives all four by
                // ref to complete the set.
                double _feed_gpd = 0, _permeate_gpd = 0, _recovery_percent = 0, _concentrate_gpd = 0;

                // Without a fixed system permeate target, including fixed mode with only system
                // recovery fixed, pass-1 flows come straight from the flagged stored values.
                if (_project.DesignCondition.useFixedSysPermeate == false)
                {
                    if (_project.DesignCondition.useFeed) { _feed_gpd = _project.passList[0].FeedFlow; }
                    if (_project.DesignCondition.usePermeate) { _permeate_gpd = _project.passList[0].PermeateFlow; }
                    if (_project.DesignCondition.useRecovery) { _recovery_percent = _project.passList[0].Recovery; }
                    if (_project.DesignCondition.useConcentrate) { _concentrate_gpd = _project.passList[0].ConcentrateFlow; }
                    // Flowrate works on the four values by ref. Its results are what get displayed
                    // and used for pass 2 and the system totals below.
                    QPlusLib.Q_Functions.Flowrate(ref _permeate_gpd, ref _recovery_percent, ref _feed_gpd, ref _concentrate_gpd);
                }
                else
                {
                    // Fraction of pass-1 permeate split off, read only from percent-typed split
                    // values (divided by 100, so 20 becomes 0.2). If Simple and Partial are both
                    // set, Partial wins because it is assigned second. Absolute splits are ignored
                    // here, leaving 0 unless a bypass branch reparses them.
                    double _split_gpd_pass1_percent = 0;
                    if (_project.passList[0].PermeateSplitInfo.Simple > 0
                    && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.percent)
                    {
                        _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Simple / 100;
                    }

                    if (_project.passList[0].PermeateSplitInfo.Partial > 0
                        && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.percent)
                    {
                        _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Partial / 100;
                    }



                    // Fixed system permeate without fixed system recovery: pass-1 permeate is
                    // solved from the system permeate target.
                    if (_project.DesignCondition.useFixedSysPermeate && !_project.DesignCondition.useFixedSysRecovery)
                    {
                        // Single-pass layout (pass 2 not in use).
                        if (_project.passList[1].usePass == false)
                        {
                            // Exactly one counted recovery target. Pass-1 permeate is solved from
                            // the system permeate, and pass-1 recovery is taken from storage.
                            if (FixPassRecoveryCount == 1)
                            {
                                // Fraction of pass-1 permeate recirculated. A percent value is
                                // divided by 100; a non-percent value is used unchanged in the
                                // same place as the fraction.
                                double PassRecirculationPermeatePercent = 0;


                                if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                    {
                                        PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate / 100;
                                    }
                                    else
                                    {
                                        PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate;
                                    }
                                    // A fraction of exactly 1 is replaced by 0.999 so that 1 -
                                    // fraction in the denominator below is not zero; with 0.999
                                    // the factor r/(1-r) becomes 999. Both comparisons are exact
                                    // equality, so nearby values pass through unchanged.
                                    if (PassRecirculationPermeatePercent == 1)
                                    {
                                        PassRecirculationPermeatePercent = 0.999;
                                    }
                                    else if (PassRecirculationPermeatePercent == 0.99999999999)
                                    {
                                        PassRecirculationPermeatePercent = 0.999;
                                    }
                                }

                                // Pass-1 permeate = system permeate - raw water blending + system
                                // permeate × r/(1 - r), where r is the permeate recirculation
                                // fraction. Example: system 100, blending 10, r 0.2 gives 100 - 10
                                // + 100 × 0.2/0.8 = 115.
                                _permeate_gpd = _project.SystemVariables.SysPermeateFlow - _project.RawWaterBlending + _project.SystemVariables.SysPermeateFlow * PassRecirculationPermeatePercent / (1 - PassRecirculationPermeatePercent);
                                // Recovery is taken from the stored pass-1 value; with the solved
                                // permeate this is the pair Flowrate receives after the branch.
                                _recovery_percent = _project.passList[0].Recovery;
                                // The solved permeate is written back into the project, so later
                                // readers and the split calculation below use it.
                                _project.passList[0].PermeateFlow = _permeate_gpd;

                                // Flags are forced to the permeate and recovery pair, with feed
                                // and concentrate off, both in DesignCondition and on the check
                                // boxes, so the saved state matches how the flows were derived.
                                _project.DesignCondition.useRecovery = true;
                                chkRecovery.Checked = true;

                                chkPermeate.Checked = true;
                                _project.DesignCondition.usePermeate = true;

                                _project.DesignCondition.useFeed = false;
                                chkFeed.Checked = false;

                                _project.DesignCondition.useConcentrate = false;
                                chkConcentrate.Checked = false;
                            }
                            else
                            {
                                // Any other recovery count gives no closed formula here, so the
                                // flagged stored values are loaded exactly as in the non-fixed
                                // path.
                                if (_project.DesignCondition.useFeed) { _feed_gpd = _project.passList[0].FeedFlow; }
                                if (_project.DesignCondition.usePermeate) { _permeate_gpd = _project.passList[0].PermeateFlow; }
                                if (_project.DesignCondition.useRecovery) { _recovery_percent = _project.passList[0].Recovery; }
                                if (_project.DesignCondition.useConcentrate) { _concentrate_gpd = _project.passList[0].ConcentrateFlow; }
                            }
                        }
                        else
                        {
                            // Two passes in use and two counted targets; only the case where both
                            // pass recoveries are flagged is solved.
                            if (FixPassRecoveryCount == 2)
                            {
                                if (_project.DesignCondition.useRecovery && _project.DesignCondition.useRecovery2)
                                {
                                    _recovery_percent = _project.passList[0].Recovery;

                                    // Recoveries as fractions; 90 (percent) becomes 0.9. The
                                    // pass-2 fraction R2 drives the formulas below.
                                    double PassRecoveryPercent1 = _recovery_percent / 100;
                                    double PassRecoveryPercent2 = _project.passList[1].Recovery / 100;

                                    // Pass-2 permeate recirculation fraction r2, converted and
                                    // clamped the same way as for pass 1.
                                    double PassRecirculationPermeatePercent = 0;
                                    if (_project.passList[1].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.percent)
                                        {
                                            PassRecirculationPermeatePercent = _project.passList[1].RecirculationInfo.Permeate / 100;
                                        }
                                        else
                                        {
                                            PassRecirculationPermeatePercent = _project.passList[1].RecirculationInfo.Permeate;
                                        }
                                        if (PassRecirculationPermeatePercent == 1)
                                        {
                                            PassRecirculationPermeatePercent = 0.999;
                                        }
                                        else if (PassRecirculationPermeatePercent == 0.99999999999)
                                        {
                                            PassRecirculationPermeatePercent = 0.999;
                                        }
                                    }
                                    // Pass-2 concentrate recirculation fraction c2, counted only
                                    // when targetPassNumber is 2, i.e. the concentrate goes back
                                    // to pass 2's own feed. Any other target leaves it at zero
                                    // here.
                                    double PassRecirculationConcentratePercent = 0;
                                    if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                        {
                                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                            {
                                                PassRecirculationConcentratePercent = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                            }
                                            else
                                            {
                                                PassRecirculationConcentratePercent = _project.passList[1].RecirculationInfo.Concentrate;
                                            }
                                            if (PassRecirculationConcentratePercent == 1)
                                            {
                                                PassRecirculationConcentratePercent = 0.999;
                                            }
                                            else if (PassRecirculationConcentratePercent == 0.99999999999)
                                            {
                                                PassRecirculationConcentratePercent = 0.999;
                                            }
                                        }
                                    }

                                    //pass1
                                    double PassRecirculationPermeatePercent1 = 0;

                                    // Pass-1 permeate recirculation fraction r1 for the same
                                    // solve.
                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                        {
                                            PassRecirculationPermeatePercent1 = _project.passList[0].RecirculationInfo.Permeate / 100;
                                        }
                                        else
                                        {
                                            PassRecirculationPermeatePercent1 = _project.passList[0].RecirculationInfo.Permeate;
                                        }
                                        if (PassRecirculationPermeatePercent1 == 1)
                                        {
                                            PassRecirculationPermeatePercent1 = 0.999;
                                        }
                                        else if (PassRecirculationPermeatePercent1 == 0.99999999999)
                                        {
                                            PassRecirculationPermeatePercent1 = 0.999;
                                        }
                                    }

                                    // Without bypass, pass-1 permeate P1 = (S/(1-r2) -
                                    // R2·S/(1-r2)·(r2 + c2(1-R2)/R2)) / (s/(1-r2) + R2·(1 - s - r1
                                    // - s/(1-r2)·(r2 + c2(1-R2)/R2))), with S the system permeate
                                    // and s the split fraction. Example: S 90, R2 0.9, every other
                                    // ratio zero: 90/0.9 = 100, and pass 2 then makes 90 from a
                                    // feed of 100.
                                    if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                    {
                                        _permeate_gpd = (_project.SystemVariables.SysPermeateFlow / (1 - PassRecirculationPermeatePercent) - PassRecoveryPercent2 * _project.SystemVariables.SysPermeateFlow / (1 - PassRecirculationPermeatePercent) * (PassRecirculationPermeatePercent + PassRecirculationConcentratePercent * (1 - PassRecoveryPercent2) / PassRecoveryPercent2)) / (_split_gpd_pass1_percent / (1 - PassRecirculationPermeatePercent) + PassRecoveryPercent2
                                         * (1 - _split_gpd_pass1_percent - PassRecirculationPermeatePercent1 - _split_gpd_pass1_percent / (1 - PassRecirculationPermeatePercent) * (PassRecirculationPermeatePercent + PassRecirculationConcentratePercent * (1 - PassRecoveryPercent2) / PassRecoveryPercent2)));

                                        // The solved permeate is stored on pass 1.
                                        _project.passList[0].PermeateFlow = _permeate_gpd;
                                    }
                                    else
                                    {
                                        //bypass
                                        bool isPercent = false;
                                        // With bypass the split is reparsed and isPercent records
                                        // which kind won. Assignment order is Simple percent,
                                        // Partial percent, Simple absolute, Partial absolute, so
                                        // an absolute value overrides a percent and Partial
                                        // overrides Simple of the same kind. If neither is
                                        // positive, the split is 0 and isPercent is false.
                                        if (_project.passList[0].PermeateSplitInfo.Simple > 0
                                            && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.percent)
                                        {
                                            _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Simple / 100;
                                            isPercent = true;
                                        }

                                        if (_project.passList[0].PermeateSplitInfo.Partial > 0
                                            && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.percent)
                                        {
                                            _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Partial / 100;
                                            isPercent = true;
                                        }
                                        if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.percent)
                                        {
                                            _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Simple;
                                            isPercent = false;
                                        }

                                        if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.percent)
                                        {
                                            _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Partial;
                                            isPercent = false;
                                        }

                                        if (isPercent)
                                        {
                                            // Percent bypass: the denominator becomes R2·(1 - s -
                                            // r1). Example: S 90, R2 0.9, s 0.1, others zero gives
                                            // 90/(0.9 × 0.9) ≈ 111.1.
                                            _permeate_gpd = (_project.SystemVariables.SysPermeateFlow / (1 - PassRecirculationPermeatePercent) - PassRecoveryPercent2 * _project.SystemVariables.SysPermeateFlow / (1 - PassRecirculationPermeatePercent)
                                                * (PassRecirculationPermeatePercent + PassRecirculationConcentratePercent * (1 - PassRecoveryPercent2) / PassRecoveryPercent2)) / (PassRecoveryPercent2 * (1 - _split_gpd_pass1_percent - PassRecirculationPermeatePercent1));
                                            _project.passList[0].PermeateFlow = _permeate_gpd;
                                        }
                                        else
                                        {
                                            // Absolute bypass: the split flow s is added as R2·s
                                            // in the numerator, and the denominator is R2·(1 -
                                            // r1). Example: S 90, s 10, R2 0.9 gives (90 + 9)/0.9
                                            // = 110; then 110 - 10 = 100 reaches pass 2, which
                                            // produces 90.
                                            _permeate_gpd = (_project.SystemVariables.SysPermeateFlow / (1 - PassRecirculationPermeatePercent) + PassRecoveryPercent2 * _split_gpd_pass1_percent - PassRecoveryPercent2 * _project.SystemVariables.SysPermeateFlow / (1 - PassRecirculationPermeatePercent) * (PassRecirculationPermeatePercent + PassRecirculationConcentratePercent * (1 - PassRecoveryPercent2) / PassRecoveryPercent2)) / (PassRecoveryPercent2 * (1 - PassRecirculationPermeatePercent1));
                                            _project.passList[0].PermeateFlow = _permeate_gpd;
                                        }
                                    }

                                    // Flags are forced to pass-1 permeate and recovery plus pass-2
                                    // recovery, with feed and concentrate off, matching the values
                                    // used.
                                    _project.DesignCondition.useRecovery = true;
                                    chkRecovery.Checked = true;

                                    _project.DesignCondition.usePermeate = true;
                                    chkPermeate.Checked = true;


                                    _project.DesignCondition.useRecovery2 = true;
                                    chkRecovery2.Checked = true;

                                    _project.DesignCondition.useFeed = false;
                                    chkFeed.Checked = false;

                                    _project.DesignCondition.useConcentrate = false;
                                    chkConcentrate.Checked = false;
                                }
                            }
                            else
                            {
                                // Other counts fall back to the flagged stored pass-1 values.
                                if (_project.DesignCondition.useFeed) { _feed_gpd = _project.passList[0].FeedFlow; }
                                if (_project.DesignCondition.usePermeate) { _permeate_gpd = _project.passList[0].PermeateFlow; }
                                if (_project.DesignCondition.useRecovery) { _recovery_percent = _project.passList[0].Recovery; }
                                if (_project.DesignCondition.useConcentrate) { _concentrate_gpd = _project.passList[0].ConcentrateFlow; }
                            }

                        }
                    }
                    else if (_project.DesignCondition.useFixedSysPermeate && _project.DesignCondition.useFixedSysRecovery)
                    {
                        // Both system permeate and system recovery fixed, single-pass layout.
                        if (_project.passList[1].usePass == false)
                        {
                            if (FixPassRecoveryCount == 1)
                            {
                                // Pass-1 recovery flagged: permeate is solved with the same
                                // formula as the permeate-only case, and recovery is taken from
                                // storage.
                                if (_project.DesignCondition.useRecovery == true)
                                {
                                    double PassRecirculationPermeatePercent = 0;


                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                        {
                                            PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate / 100;
                                        }
                                        else
                                        {
                                            PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate;
                                        }
                                        if (PassRecirculationPermeatePercent == 1)
                                        {
                                            PassRecirculationPermeatePercent = 0.999;
                                        }
                                        else if (PassRecirculationPermeatePercent == 0.99999999999)
                                        {
                                            PassRecirculationPermeatePercent = 0.999;
                                        }
                                    }

                                    // Same relation as above: system permeate - blending + system
                                    // permeate × r/(1 - r).
                                    _permeate_gpd = _project.SystemVariables.SysPermeateFlow - _project.RawWaterBlending + _project.SystemVariables.SysPermeateFlow * PassRecirculationPermeatePercent / (1 - PassRecirculationPermeatePercent);
                                    _recovery_percent = _project.passList[0].Recovery;
                                    _project.passList[0].PermeateFlow = _permeate_gpd;

                                    // Permeate is flagged and feed and concentrate are cleared;
                                    // useRecovery is already true in this branch.
                                    _project.DesignCondition.usePermeate = true;
                                    chkPermeate.Checked = true;

                                    _project.DesignCondition.useFeed = false;
                                    chkFeed.Checked = false;

                                    _project.DesignCondition.useConcentrate = false;
                                    chkConcentrate.Checked = false;
                                }
                                else
                                {
                                    //녹수량 계산엔진
                                    double PassRecirculationPermeatePercent = 0;
                                    // The single counted target is not pass-1 recovery, so
                                    // permeate comes from the system permeate and concentrate is
                                    // solved from the fixed system feed instead.
                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                        {
                                            PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate / 100;
                                        }
                                        else
                                        {
                                            PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate;
                                        }
                                        if (PassRecirculationPermeatePercent == 1)
                                        {
                                            PassRecirculationPermeatePercent = 0.999;
                                        }
                                        else if (PassRecirculationPermeatePercent == 0.99999999999)
                                        {
                                            PassRecirculationPermeatePercent = 0.999;
                                        }
                                    }

                                    // Pass-1 permeate from the system permeate target, as in the
                                    // branches above.
                                    _permeate_gpd = _project.SystemVariables.SysPermeateFlow - _project.RawWaterBlending + _project.SystemVariables.SysPermeateFlow * PassRecirculationPermeatePercent / (1 - PassRecirculationPermeatePercent);

                                    double _Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd = 0;
                                    // System feed = system permeate / (system recovery/100).
                                    // Example: 100 / 0.6 ≈ 166.7. A system recovery of zero makes
                                    // this infinite.
                                    _Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd = _project.SystemVariables.SysPermeateFlow / (_project.SystemVariables.SysRecovery / 100);

                                    // The permeate recirculation fraction is recomputed from the
                                    // same inputs, giving the same value as above.
                                    PassRecirculationPermeatePercent = 0;
                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                        {
                                            PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate / 100;
                                        }
                                        else
                                        {
                                            PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate;
                                        }
                                        if (PassRecirculationPermeatePercent == 1)
                                        {
                                            PassRecirculationPermeatePercent = 0.999;
                                        }
                                        else if (PassRecirculationPermeatePercent == 0.99999999999)
                                        {
                                            PassRecirculationPermeatePercent = 0.999;
                                        }
                                    }

                                    // Pass-1 concentrate recirculation fraction c1, converted and
                                    // clamped like the permeate fraction.
                                    double PassRecirculationConcentratePercent = 0;
                                    if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                        {
                                            PassRecirculationConcentratePercent = _project.passList[0].RecirculationInfo.Concentrate / 100;
                                        }
                                        else
                                        {
                                            PassRecirculationConcentratePercent = _project.passList[0].RecirculationInfo.Concentrate;
                                        }
                                        if (PassRecirculationConcentratePercent == 1)
                                        {
                                            PassRecirculationConcentratePercent = 0.999;
                                        }
                                        else if (PassRecirculationConcentratePercent == 0.99999999999)
                                        {
                                            PassRecirculationConcentratePercent = 0.999;
                                        }
                                    }

                                    //녹수+원수blending/Recovery(SYS)-pass1_permeate * (1- pass1 사이드스트림 Recirculation 비율)/1-Pass1 Recirculation 비율
                                    _concentrate_gpd = (_Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd - _project.RawWaterBlending - _permeate_gpd * (1 - PassRecirculationPermeatePercent)) / (1 - PassRecirculationConcentratePercent);

                                    // Permeate and concentrate become the flagged pair; feed is
                                    // cleared and recovery stays at zero for Flowrate.
                                    _project.DesignCondition.usePermeate = true;
                                    chkPermeate.Checked = true;

                                    _project.DesignCondition.useFeed = false;
                                    chkFeed.Checked = false;

                                    _project.DesignCondition.useConcentrate = true;
                                    chkConcentrate.Checked = true;
                                }
                            }
                            else
                            {
                                // Other counts use the flagged stored pass-1 values.
                                if (_project.DesignCondition.useFeed) { _feed_gpd = _project.passList[0].FeedFlow; }
                                if (_project.DesignCondition.usePermeate) { _permeate_gpd = _project.passList[0].PermeateFlow; }
                                if (_project.DesignCondition.useRecovery) { _recovery_percent = _project.passList[0].Recovery; }
                                if (_project.DesignCondition.useConcentrate) { _concentrate_gpd = _project.passList[0].ConcentrateFlow; }
                            }
                        }
                        else
                        {
                            // Two passes with both system targets fixed; solved only when two
                            // targets are counted.
                            if (FixPassRecoveryCount == 2)
                            {
                                //녹수량 계산엔진
                                double _Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd = _project.SystemVariables.SysPermeateFlow / (_project.SystemVariables.SysRecovery / 100);
                                // System feed minus system permeate, i.e. the system concentrate;
                                // for the example 120 - 90 = 30.
                                double _1passRecoveryFeed_SYSRecovery_minus_SYSPermeate_gpd = _Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd - _project.SystemVariables.SysPermeateFlow;

                                // Pass-2 permeate recirculation fraction r2.
                                double Pass2RecirculationPermeatePercent = 0;


                                if (_project.passList[1].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.percent)
                                    {
                                        Pass2RecirculationPermeatePercent = _project.passList[1].RecirculationInfo.Permeate / 100;
                                    }
                                    else
                                    {
                                        Pass2RecirculationPermeatePercent = _project.passList[1].RecirculationInfo.Permeate;
                                    }
                                    if (Pass2RecirculationPermeatePercent == 1)
                                    {
                                        Pass2RecirculationPermeatePercent = 0.999;
                                    }
                                    else if (Pass2RecirculationPermeatePercent == 0.99999999999)
                                    {
                                        Pass2RecirculationPermeatePercent = 0.999;
                                    }
                                }

                                // Pass-2 concentrate fraction returned to pass 2 (b). It is
                                // nonzero only for targetPassNumber 2.
                                double Pass2RecirculationConcentratePercentToPass2Feed = 0;
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                        {
                                            Pass2RecirculationConcentratePercentToPass2Feed = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                        }
                                        else
                                        {
                                            Pass2RecirculationConcentratePercentToPass2Feed = _project.passList[1].RecirculationInfo.Concentrate;
                                        }
                                        if (Pass2RecirculationConcentratePercentToPass2Feed == 1)
                                        {
                                            Pass2RecirculationConcentratePercentToPass2Feed = 0.999;
                                        }
                                        else if (Pass2RecirculationConcentratePercentToPass2Feed == 0.99999999999)
                                        {
                                            Pass2RecirculationConcentratePercentToPass2Feed = 0.999;
                                        }
                                    }
                                }

                                // Pass-2 concentrate fraction returned to pass 1 (a). Because
                                // targetPassNumber holds one value, at most one of a and b is
                                // nonzero.
                                double Pass2RecirculationConcentratePercentToPass1Feed = 0;
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 1)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                        {
                                            Pass2RecirculationConcentratePercentToPass1Feed = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                        }
                                        else
                                        {
                                            Pass2RecirculationConcentratePercentToPass1Feed = _project.passList[1].RecirculationInfo.Concentrate;
                                        }
                                        if (Pass2RecirculationConcentratePercentToPass1Feed == 1)
                                        {
                                            Pass2RecirculationConcentratePercentToPass1Feed = 0.999;
                                        }
                                        else if (Pass2RecirculationConcentratePercentToPass1Feed == 0.99999999999)
                                        {
                                            Pass2RecirculationConcentratePercentToPass1Feed = 0.999;
                                        }
                                    }
                                }

                                // Pass-1 permeate recirculation fraction r1.
                                double PassRecirculationPermeatePercent = 0;

                                if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                    {
                                        PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate / 100;
                                    }
                                    else
                                    {
                                        PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate;
                                    }
                                    if (PassRecirculationPermeatePercent == 1)
                                    {
                                        PassRecirculationPermeatePercent = 0.999;
                                    }
                                    else if (PassRecirculationPermeatePercent == 0.99999999999)
                                    {
                                        PassRecirculationPermeatePercent = 0.999;
                                    }
                                }

                                // Pass-1 concentrate recirculation fraction c1.
                                double PassRecirculationConcentratePercent = 0;

                                if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                    {
                                        PassRecirculationConcentratePercent = _project.passList[0].RecirculationInfo.Concentrate / 100;
                                    }
                                    else
                                    {
                                        PassRecirculationConcentratePercent = _project.passList[0].RecirculationInfo.Concentrate;
                                    }
                                    if (PassRecirculationConcentratePercent == 1)
                                    {
                                        PassRecirculationConcentratePercent = 0.999;
                                    }
                                    else if (PassRecirculationConcentratePercent == 0.99999999999)
                                    {
                                        PassRecirculationConcentratePercent = 0.999;
                                    }
                                }

                                // The split is reparsed with the same precedence as the bypass
                                // branch above (absolute over percent, Partial over Simple). This
                                // overwrites the percent-only value read earlier, and isPercent
                                // tells the formulas which kind it is.
                                bool isPercent = false;
                                if (_project.passList[0].PermeateSplitInfo.Simple > 0
                                    && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.percent)
                                {
                                    _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Simple / 100;
                                    isPercent = true;
                                }

                                if (_project.passList[0].PermeateSplitInfo.Partial > 0
                                    && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.percent)
                                {
                                    _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Partial / 100;
                                    isPercent = true;
                                }

                                if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.percent)
                                {
                                    _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Simple;
                                    isPercent = false;
                                }

                                if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.percent)
                                {
                                    _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Partial;
                                    isPercent = false;
                                }

                                // Only pass-1 recovery flagged: pass-1 permeate is solved from the
                                // system feed and pass-1 recovery R1.
                                if (_project.DesignCondition.useRecovery == true && _project.DesignCondition.useRecovery2 == false)
                                {
                                    _recovery_percent = _project.passList[0].Recovery;
                                    double PassRecoveryPercent1 = _recovery_percent / 100;

                                    if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                    {
                                        // With F the system feed and Cs the system concentrate: P1
                                        // = (F·R1 + a·Cs·R1/(1-(a+b))) / (1 - r1·R1 - c1(1-R1) +
                                        // (1-R1)·a·(1-b)/(1-(a+b))). With every recirculation zero
                                        // this reduces to F·R1, e.g. 120 × 0.8 = 96.
                                        _permeate_gpd = (_Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd * PassRecoveryPercent1 + Pass2RecirculationConcentratePercentToPass1Feed * _1passRecoveryFeed_SYSRecovery_minus_SYSPermeate_gpd * PassRecoveryPercent1 / (1 - (Pass2RecirculationConcentratePercentToPass1Feed + Pass2RecirculationConcentratePercentToPass2Feed)))
                                            / (1 - PassRecirculationPermeatePercent * PassRecoveryPercent1 - PassRecirculationConcentratePercent * (1 - PassRecoveryPercent1)
                                            + (1 - PassRecoveryPercent1) * Pass2RecirculationConcentratePercentToPass1Feed * (1 - Pass2RecirculationConcentratePercentToPass2Feed) / (1 - (Pass2RecirculationConcentratePercentToPass1Feed + Pass2RecirculationConcentratePercentToPass2Feed)));

                                        _project.passList[0].PermeateFlow = _permeate_gpd;
                                    }
                                    else
                                    {
                                        //bypass
                                        if (isPercent)
                                        {
                                            // Percent bypass adds a·R1·s inside the recirculation
                                            // term, so the split only changes the result when
                                            // pass-2 concentrate returns to pass 1 (a > 0).
                                            _permeate_gpd = (_Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd * PassRecoveryPercent1 + Pass2RecirculationConcentratePercentToPass1Feed * _1passRecoveryFeed_SYSRecovery_minus_SYSPermeate_gpd * PassRecoveryPercent1 / (1 - (Pass2RecirculationConcentratePercentToPass1Feed + Pass2RecirculationConcentratePercentToPass2Feed)))
                                                / (1 - PassRecirculationPermeatePercent * PassRecoveryPercent1 - PassRecirculationConcentratePercent * (1 - PassRecoveryPercent1)
                                                + ((1 - PassRecoveryPercent1) * Pass2RecirculationConcentratePercentToPass1Feed * (1 - Pass2RecirculationConcentratePercentToPass2Feed) + Pass2RecirculationConcentratePercentToPass1Feed * PassRecoveryPercent1 * _split_gpd_pass1_percent) / (1 - (Pass2RecirculationConcentratePercentToPass1Feed + Pass2RecirculationConcentratePercentToPass2Feed)));
                                            _project.passList[0].PermeateFlow = _permeate_gpd;
                                        }
                                        else
                                        {
                                            // Absolute bypass subtracts the split flow from the
                                            // system concentrate in the numerator's recirculation
                                            // term; with a = 0 the result equals the no-bypass
                                            // case.
                                            _permeate_gpd = (_Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd * PassRecoveryPercent1 + Pass2RecirculationConcentratePercentToPass1Feed * PassRecoveryPercent1 * (_1passRecoveryFeed_SYSRecovery_minus_SYSPermeate_gpd - _split_gpd_pass1_percent) / (1 - (Pass2RecirculationConcentratePercentToPass1Feed + Pass2RecirculationConcentratePercentToPass2Feed)))
                                                / (1 - PassRecirculationPermeatePercent * PassRecoveryPercent1 - PassRecirculationConcentratePercent * (1 - PassRecoveryPercent1)
                                                + (1 - PassRecoveryPercent1) * Pass2RecirculationConcentratePercentToPass1Feed * (1 - Pass2RecirculationConcentratePercentToPass2Feed) / (1 - (Pass2RecirculationConcentratePercentToPass1Feed + Pass2RecirculationConcentratePercentToPass2Feed)));
                                            _project.passList[0].PermeateFlow = _permeate_gpd;
                                        }
                                    }

                                    // Permeate and recovery stay the flagged pair; feed and
                                    // concentrate are cleared.
                                    _project.DesignCondition.usePermeate = true;
                                    chkPermeate.Checked = true;

                                    _project.DesignCondition.useFeed = false;
                                    chkFeed.Checked = false;

                                    _project.DesignCondition.useConcentrate = false;
                                    chkConcentrate.Checked = false;
                                }
                                // Only pass-2 recovery flagged: pass-1 permeate is solved back
                                // from the system permeate through pass 2, then pass-1 concentrate
                                // from the system feed.
                                if (_project.DesignCondition.useRecovery == false && _project.DesignCondition.useRecovery2 == true)
                                {

                                    // Pass-2 recovery as a fraction R2; a zero value makes the
                                    // divisions below infinite.
                                    double PassRecoveryPercent2 = _project.passList[1].Recovery / 100;

                                    if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                    {
                                        // With K = 1/R2 - r2 - b(1-R2)/R2: P1 = S·K / ((1 - s -
                                        // r1)(1 - r2) + s·K). Example: S 90, R2 0.9, every ratio
                                        // and the split zero gives 90 × 1.111/1 = 100.
                                        _permeate_gpd = _project.SystemVariables.SysPermeateFlow * (1 / PassRecoveryPercent2 - Pass2RecirculationPermeatePercent - Pass2RecirculationConcentratePercentToPass2Feed * (1 - PassRecoveryPercent2) / PassRecoveryPercent2) /
                                        ((1 - _split_gpd_pass1_percent - PassRecirculationPermeatePercent) * (1 - Pass2RecirculationPermeatePercent) + _split_gpd_pass1_percent * (1 / PassRecoveryPercent2 - Pass2RecirculationPermeatePercent - Pass2RecirculationConcentratePercentToPass2Feed * (1 - PassRecoveryPercent2) / PassRecoveryPercent2));
                                        _project.passList[0].PermeateFlow = _permeate_gpd;
                                    }
                                    else
                                    {
                                        if (isPercent)
                                        {
                                            // Percent bypass drops the s·K term from the
                                            // denominator; with s 0.1 the example gives 100/0.9 ≈
                                            // 111.1.
                                            _permeate_gpd = _project.SystemVariables.SysPermeateFlow * (1 / PassRecoveryPercent2 - Pass2RecirculationPermeatePercent - Pass2RecirculationConcentratePercentToPass2Feed * (1 - PassRecoveryPercent2) / PassRecoveryPercent2) / ((1 - _split_gpd_pass1_percent - PassRecirculationPermeatePercent) * (1 - Pass2RecirculationPermeatePercent));
                                            _project.passList[0].PermeateFlow = _permeate_gpd;
                                        }
                                        else
                                        {
                                            // Absolute bypass: P1 = (s(1 - r2) + S·K)/((1 - r1)(1
                                            // - r2)); with s 10 the example gives (10 + 100)/1 =
                                            // 110.
                                            _permeate_gpd = (_split_gpd_pass1_percent * (1 - Pass2RecirculationPermeatePercent) + _project.SystemVariables.SysPermeateFlow * (1 / PassRecoveryPercent2 - Pass2RecirculationPermeatePercent - Pass2RecirculationConcentratePercentToPass2Feed * (1 - PassRecoveryPercent2) / PassRecoveryPercent2)) / ((1 - PassRecirculationPermeatePercent) * (1 - Pass2RecirculationPermeatePercent));
                                            _project.passList[0].PermeateFlow = _permeate_gpd;
                                        }
                                    }


                                    // Pass-2 permeate before its own recirculation. Without bypass
                                    // it is (S - P1·s)/(1 - r2) and is stored on pass 2; with
                                    // bypass it is S/(1 - r2) and is not stored.
                                    double _permeate_2pass_percent = 0;
                                    if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                    {
                                        _permeate_2pass_percent = (_project.SystemVariables.SysPermeateFlow - _permeate_gpd * _split_gpd_pass1_percent) / (1 - Pass2RecirculationPermeatePercent);
                                        _project.passList[1].PermeateFlow = _permeate_2pass_percent;
                                    }
                                    else
                                    {
                                        _permeate_2pass_percent = (_project.SystemVariables.SysPermeateFlow) / (1 - Pass2RecirculationPermeatePercent);
                                    }
                                    // Pass-2 concentrate from its permeate and recovery: P2(1 -
                                    // R2)/R2. Example: 100 × 0.1/0.9 ≈ 11.1.
                                    double _2pass_concentrate_percentmulRecovery = _permeate_2pass_percent * (1 - PassRecoveryPercent2) / PassRecoveryPercent2;

                                    // Pass-1 concentrate = (F - P1(1 - r1) + pass-2 concentrate ×
                                    // a)/(1 - c1). Example: F 120, P1 100, ratios zero gives 20.
                                    _concentrate_gpd = (_Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd - _permeate_gpd * (1 - PassRecirculationPermeatePercent) + _2pass_concentrate_percentmulRecovery * Pass2RecirculationConcentratePercentToPass1Feed)
                                            / (1 - PassRecirculationConcentratePercent);

                                    // Stored so the pass-2 concentrate step further below can read
                                    // it back.
                                    _project.passList[0].ConcentrateFlow = _concentrate_gpd;

                                    // Permeate and concentrate become the flagged pair; feed and
                                    // recovery are cleared both in DesignCondition and on screen.
                                    _project.DesignCondition.usePermeate = true;
                                    chkPermeate.Checked = true;

                                    _project.DesignCondition.useFeed = false;
                                    chkFeed.Checked = false;

                                    _project.DesignCondition.useConcentrate = true;
                                    chkConcentrate.Checked = true;

                                    _project.DesignCondition.useRecovery = false;
                                    chkRecovery.Checked = false;
                                }
                                // Flowrate runs here and again right after this branch, so in this
                                // path the four values pass through it twice. If neither
                                // single-recovery combination matched, all four are still zero at
                                // this point.
                                QPlusLib.Q_Functions.Flowrate(ref _permeate_gpd, ref _recovery_percent, ref _feed_gpd, ref _concentrate_gpd);
                            }
                            else
                            {
                                // Other counts use the flagged stored pass-1 values.
                                if (_project.DesignCondition.useFeed) { _feed_gpd = _project.passList[0].FeedFlow; }
                                if (_project.DesignCondition.usePermeate) { _permeate_gpd = _project.passList[0].PermeateFlow; }
                                if (_project.DesignCondition.useRecovery) { _recovery_percent = _project.passList[0].Recovery; }
                                if (_project.DesignCondition.useConcentrate) { _concentrate_gpd = _project.passList[0].ConcentrateFlow; }
                            }
                        }

                    }
                    // Completes the four pass-1 values for every fixed-permeate path before they
                    // are displayed.
                    QPlusLib.Q_Functions.Flowrate(ref _permeate_gpd, ref _recovery_percent, ref _feed_gpd, ref _concentrate_gpd);
                }

                // Provisional pass-2 feed equal to the whole pass-1 permeate; it is replaced after
                // the split is known and again after pass 2 is solved.
                _project.passList[1].FeedFlow = _permeate_gpd;


                // Flows are converted from the stored unit to the current display unit; recovery
                // is shown as a plain percent.
                this.txt_Feed_1.EditValue = Q_Conversion.flowChangeForPrint(_feed_gpd, _project.nowUnit.Flow, false);
                this.txt_Permeate_1.EditValue = Q_Conversion.flowChangeForPrint(_permeate_gpd, _project.nowUnit.Flow, false);
                this.txt_Rec_1.EditValue = _recovery_percent;
                this.txt_Conc_1.EditValue = Q_Conversion.flowChangeForPrint(_concentrate_gpd, _project.nowUnit.Flow, false);
                // Pass-1 flux was zeroed at the start, so this shows zero until the flux
                // recalculation at the end replaces it.
                txtAverageFlux1.EditValue = Q_Conversion.fluxChangeForPrint(_project.passList[0].AverageFlux, _project.nowUnit.Flux, false);

                //시스템 With 2차패스(fixed system flow)

                if (_project.DesignCondition.useFixedSystemCalculations == true)
                {
                    // Pass-2 concentrate is solved only when two targets are counted with both
                    // system targets fixed and only pass-1 recovery flagged.
                    if (FixPassRecoveryCount == 2)
                    {


                        if (_project.DesignCondition.useFixedSysPermeate == true && _project.DesignCondition.useFixedSysRecovery == true)
                        {
                            if (_project.DesignCondition.useRecovery && !_project.DesignCondition.useRecovery2)
                            {
                                double _2pass_concentrate_gpd = 0;

                                //녹수량 계산엔진
                                double _Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd = _project.SystemVariables.SysPermeateFlow / (_project.SystemVariables.SysRecovery / 100);
                                double _1passRecoveryFeed_SYSRecovery_minus_SYSPermeate_gpd = _Half_Permeate_1passRecoveryFeed_SYSRecovery_gpd - _project.SystemVariables.SysPermeateFlow;


                                // Pass-2 concentrate fraction returned to pass 2 (b), nonzero only
                                // for targetPassNumber 2.
                                double Pass2RecirculationConcentratePercentToPass2Feed = 0;
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                        {
                                            Pass2RecirculationConcentratePercentToPass2Feed = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                        }
                                        else
                                        {
                                            Pass2RecirculationConcentratePercentToPass2Feed = _project.passList[1].RecirculationInfo.Concentrate;
                                        }
                                        if (Pass2RecirculationConcentratePercentToPass2Feed == 1)
                                        {
                                            Pass2RecirculationConcentratePercentToPass2Feed = 0.999;
                                        }
                                        else if (Pass2RecirculationConcentratePercentToPass2Feed == 0.99999999999)
                                        {
                                            Pass2RecirculationConcentratePercentToPass2Feed = 0.999;
                                        }
                                    }
                                }
                                // Pass-2 concentrate fraction returned to pass 1 (a), nonzero only
                                // for targetPassNumber 1.
                                double Pass2RecirculationConcentratePercentToPass1Feed = 0;
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 1)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                        {
                                            Pass2RecirculationConcentratePercentToPass1Feed = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                        }
                                        else
                                        {
                                            Pass2RecirculationConcentratePercentToPass1Feed = _project.passList[1].RecirculationInfo.Concentrate;
                                        }
                                        if (Pass2RecirculationConcentratePercentToPass1Feed == 1)
                                        {
                                            Pass2RecirculationConcentratePercentToPass1Feed = 0.999;
                                        }
                                        else if (Pass2RecirculationConcentratePercentToPass1Feed == 0.99999999999)
                                        {
                                            Pass2RecirculationConcentratePercentToPass1Feed = 0.999;
                                        }
                                    }
                                }

                                // Pass-1 concentrate recirculation fraction c1.
                                double PassRecirculationConcentratePercent = 0;
                                if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                    {
                                        PassRecirculationConcentratePercent = _project.passList[0].RecirculationInfo.Concentrate / 100;
                                    }
                                    else
                                    {
                                        PassRecirculationConcentratePercent = _project.passList[0].RecirculationInfo.Concentrate;
                                    }
                                    if (PassRecirculationConcentratePercent == 1)
                                    {
                                        PassRecirculationConcentratePercent = 0.999;
                                    }
                                    else if (PassRecirculationConcentratePercent == 0.99999999999)
                                    {
                                        PassRecirculationConcentratePercent = 0.999;
                                    }
                                }

                                // Pass-2 concentrate = (system concentrate - C1(1 - c1))/(1 - (a +
                                // b)). Example: 30 - 20 = 10 when every ratio is zero.
                                if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                {
                                    _2pass_concentrate_gpd = (_1passRecoveryFeed_SYSRecovery_minus_SYSPermeate_gpd - _concentrate_gpd * (1 - PassRecirculationConcentratePercent)) / (1 - (Pass2RecirculationConcentratePercentToPass1Feed + Pass2RecirculationConcentratePercentToPass2Feed));
                                }
                                else
                                {
                                    //bypass
                                    bool isPercent = false;
                                    // Local split reparsed with the same precedence as above; it
                                    // is independent of the value used in the earlier permeate
                                    // solve.
                                    double _split_gpd_pass1_percent = 0;
                                    if (_project.passList[0].PermeateSplitInfo.Simple > 0
                                        && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.percent)
                                    {
                                        _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Simple / 100;
                                        isPercent = true;
                                    }

                                    if (_project.passList[0].PermeateSplitInfo.Partial > 0
                                        && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.percent)
                                    {
                                        _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Partial / 100;
                                        isPercent = true;
                                    }

                                    if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.percent)
                                    {
                                        _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Simple;
                                        isPercent = false;
                                    }

                                    if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.percent)
                                    {
                                        _split_gpd_pass1_percent = _project.passList[0].PermeateSplitInfo.Partial;
                                        isPercent = false;
                                    }

                                    if (isPercent)
                                    {
                                        // Percent bypass also subtracts the bypassed flow P1·s.
                                        // Example: 30 - 20 - 100 × 0.05 = 5.
                                        _2pass_concentrate_gpd = (_1passRecoveryFeed_SYSRecovery_minus_SYSPermeate_gpd - _concentrate_gpd * (1 - PassRecirculationConcentratePercent) - _permeate_gpd * _split_gpd_pass1_percent) / (1 - (Pass2RecirculationConcentratePercentToPass1Feed + Pass2RecirculationConcentratePercentToPass2Feed));
                                    }
                                    else
                                    {
                                        // Absolute bypass subtracts the split flow itself, e.g. 30
                                        // - 20 - 5 = 5.
                                        _2pass_concentrate_gpd = (_1passRecoveryFeed_SYSRecovery_minus_SYSPermeate_gpd - _concentrate_gpd * (1 - PassRecirculationConcentratePercent) - _split_gpd_pass1_percent) / (1 - (Pass2RecirculationConcentratePercentToPass1Feed + Pass2RecirculationConcentratePercentToPass2Feed));
                                        _project.passList[0].PermeateFlow = _permeate_gpd;
                                    }
                                }

                                // Only an infinite result is reset to zero before it is stored.
                                if (double.IsInfinity(_2pass_concentrate_gpd))
                                {
                                    _2pass_concentrate_gpd = 0;
                                }
                                // Stored on pass 2 and flagged, so the pass-2 section below takes
                                // the concentrate-driven route.
                                _project.passList[1].ConcentrateFlow = _2pass_concentrate_gpd;

                                _project.DesignCondition.useConcentrate2 = true;
                                chkConcentrate2.Checked = true;
                            }
                        }
                    }
                }

                // _split_gpd_pass1 holds the pass-1 permeate split as a flow. Percent values
                // multiply the stored PermeateFlow, and absolute values are taken as they are.
                // Assignment order is Simple %, Simple absolute, Partial %, Partial absolute, so a
                // positive Partial overrides Simple. Example: PermeateFlow 100 with Simple 20%
                // gives 20.
                _split_gpd_pass1 = 0;

                if (_project.passList[0].PermeateSplitInfo.Simple > 0
                && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.percent)
                {
                    // Uses the stored PermeateFlow, which the branches above may have just
                    // rewritten, rather than _permeate_gpd.
                    _split_gpd_pass1 = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Simple / 100;
                }

                if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.percent)
                {
                    _split_gpd_pass1 = _project.passList[0].PermeateSplitInfo.Simple;
                }

                if (_project.passList[0].PermeateSplitInfo.Partial > 0
                         && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.percent)
                {
                    _split_gpd_pass1 = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Partial / 100;
                }

                if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.percent)
                {
                    _split_gpd_pass1 = _project.passList[0].PermeateSplitInfo.Partial;
                }

                // Pass-2 feed = pass-1 permeate minus the split, e.g. 100 - 20 = 80. When pass 2
                // is in use, this and the text box are replaced by Flowrate's result below.
                _project.passList[1].FeedFlow = _permeate_gpd - _split_gpd_pass1;

                this.txt_Feed_2.EditValue = Q_Conversion.flowChangeForPrint(_project.passList[1].FeedFlow, _project.nowUnit.Flow, false);



                //--------------------------------------------------------------------
                //pass2 계산
                //--------------------------------------------------------------------

                //초기화 및 데이터 로딩

                double _feed_gpd2 = 0, _permeate_gpd2 = 0, _recovery_percent2 = 0, _concentrate_gpd2 = 0;


                // Pass-2 flows are recomputed only when pass 2 is in use; otherwise its values are
                // zeroed.
                if ((_project.passList[1] as QpassInfo).usePass)
                {
                    this.panel_2ndPassBox.Enabled = true;



                    // ChkCount is reused for the three pass-2 flags; pass 2 has no feed flag
                    // because its feed comes from pass 1.
                    ChkCount = 0;

                    if (_project.DesignCondition.usePermeate2)
                    {
                        ChkCount++;
                        // A flagged permeate is checked, and editable outside fixed-system mode.
                        chkPermeate2.Checked = true;
                        if (!_project.DesignCondition.useFixedSystemCalculations)
                        {
                            this.chkPermeate2.Enabled = true;
                            this.txt_Permeate_2.Enabled = true;
                            this.txt_Permeate_2.BackColor = Color.White;
                        }
                    }
                    else
                    {
                        // An unflagged permeate is disabled and unchecked in either mode.
                        this.chkPermeate2.Enabled = false;
                        this.chkPermeate2.Checked = false;
                        this.txt_Permeate_2.Enabled = false;

                    }

                    if (_project.DesignCondition.useConcentrate2)
                    {
                        ChkCount++;
                        // A flagged concentrate is checked, and editable outside fixed-system
                        // mode.
                        chkConcentrate2.Checked = true;
                        if (!_project.DesignCondition.useFixedSystemCalculations)
                        {
                            this.chkConcentrate2.Enabled = true;
                            this.txt_Conc_2.Enabled = true;
                            this.txt_Conc_2.BackColor = Color.White;
                        }

                    }
                    else
                    {
                        // An unflagged concentrate is disabled and unchecked.
                        this.chkConcentrate2.Enabled = false;
                        this.chkConcentrate2.Checked = false;
                        this.txt_Conc_2.Enabled = false;

                    }

                    if (_project.DesignCondition.useRecovery2)
                    {
                        ChkCount++;
                        // A flagged recovery is checked, and editable outside fixed-system mode.
                        chkRecovery2.Checked = true;
                        if (!_project.DesignCondition.useFixedSystemCalculations)
                        {
                            this.chkRecovery2.Enabled = true;
                            this.txt_Rec_2.Enabled = true;
                            this.txt_Rec_2.BackColor = Color.White;
                        }
                    }
                    else
                    {
                        // As for pass 1, an unflagged recovery is disabled only outside
                        // fixed-system mode.
                        if (!_project.DesignCondition.useFixedSystemCalculations)
                        {
                            this.chkRecovery2.Enabled = false;
                            this.chkRecovery2.Checked = false;
                            this.txt_Rec_2.Enabled = false;
                        }
                    }

                    // No pass-2 flag set: all three inputs are enabled and unchecked, in this case
                    // regardless of fixed-system mode.
                    if (ChkCount == 0)
                    {
                        //위에 모든 조건이 체크되지 않았고..
                        this.chkPermeate2.Enabled = true;
                        this.chkPermeate2.Checked = false;
                        this.txt_Permeate_2.Enabled = true;
                        this.txt_Permeate_2.BackColor = Color.White;
                        this.chkConcentrate2.Enabled = true;
                        this.chkConcentrate2.Checked = false;
                        this.txt_Conc_2.Enabled = true;
                        this.txt_Conc_2.BackColor = Color.White;
                        this.chkRecovery2.Enabled = true;
                        this.chkRecovery2.Checked = false;
                        this.txt_Rec_2.Enabled = true;
                        this.txt_Rec_2.BackColor = Color.White;
                    }

                    // Despite its name this holds a flow: pass-1 permeate × percent/100, or the
                    // absolute recirculation value. Example: 100 × 10% = 10.
                    double recirculationPermeatePercent = 0;

                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                    {
                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                        {
                            // Uses _permeate_gpd, the Flowrate result, not the stored
                            // PermeateFlow.
                            recirculationPermeatePercent = (_permeate_gpd * (_project.passList[0].RecirculationInfo.Permeate / 100));
                        }
                        else
                        {
                            recirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate;
                        }
                    }

                    // Fresh pass-2 feed = pass-1 permeate - split - recirculated permeate, e.g.
                    // 100 - 20 - 10 = 70. The formulas below add pass 2's own recirculation on top
                    // of this.
                    double _2Feed = _permeate_gpd - _split_gpd_pass1 - recirculationPermeatePercent;

                    // Flagged permeate: pass-2 recovery is derived as a fraction and scaled to
                    // percent after the branch. If several pass-2 flags are set, the blocks below
                    // run in order and later ones overwrite earlier results.
                    if (_project.DesignCondition.usePermeate2 == true)
                    {
                        //permeate유량 체크
                        _permeate_gpd2 = _project.passList[1].PermeateFlow;

                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.percent)//항균수가 퍼센트 값이라면..
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)//농축수가 퍼센트 값이라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // With r and c the pass-2 permeate and concentrate
                                    // recirculation fractions (concentrate back to pass 2): R =
                                    // P2(1 - c)/(F2 + P2(r - c)). Example: F2 70, P2 63, r = c = 0
                                    // gives 0.9; with r = 0.1 it gives 63/76.3 ≈ 0.826.
                                    _recovery_percent2 = _permeate_gpd2 * (1 - _project.passList[1].RecirculationInfo.Concentrate / 100) / (_2Feed + _permeate_gpd2 * (_project.passList[1].RecirculationInfo.Permeate / 100 - _project.passList[1].RecirculationInfo.Concentrate / 100));
                                }
                                else
                                {
                                    // Concentrate that returns elsewhere does not feed pass 2, so
                                    // only permeate recirculation enlarges the feed.
                                    _recovery_percent2 = _permeate_gpd2 / (_2Feed + _permeate_gpd2 * (_project.passList[1].RecirculationInfo.Permeate / 100));
                                }

                            }
                            else//농축수가 퍼센트 값이 아니라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // An absolute concentrate return is added straight to the
                                    // pass-2 feed.
                                    _recovery_percent2 = _permeate_gpd2 / (_2Feed + _project.passList[1].RecirculationInfo.Concentrate + _permeate_gpd2 * (_project.passList[1].RecirculationInfo.Permeate / 100));
                                }
                                else
                                {
                                    _recovery_percent2 = _permeate_gpd2 / (_2Feed + _permeate_gpd2 * (_project.passList[1].RecirculationInfo.Permeate / 100));
                                }
                            }
                        }
                        else//항균수가 퍼센트 값이 아니라면..
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)//농축수가 퍼센트 값이라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // An absolute permeate return is added to the feed, and the
                                    // percent concentrate return is taken relative to P2.
                                    _recovery_percent2 = _permeate_gpd2 * (1 - _project.passList[1].RecirculationInfo.Concentrate / 100) / (_2Feed + _project.passList[1].RecirculationInfo.Permeate - _permeate_gpd2 * (_project.passList[1].RecirculationInfo.Concentrate / 100));
                                }
                                else
                                {
                                    // Only the absolute permeate return adds to the feed when
                                    // concentrate goes elsewhere.
                                    _recovery_percent2 = _permeate_gpd2 / (_2Feed + _project.passList[1].RecirculationInfo.Permeate);
                                }

                            }
                            else//농축수가 퍼센트 값이 아니라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // Both absolute returns add to the feed: R = P2/(F2 + C + P).
                                    _recovery_percent2 = _permeate_gpd2 / (_2Feed + _project.passList[1].RecirculationInfo.Concentrate + _project.passList[1].RecirculationInfo.Permeate);
                                }
                                else
                                {
                                    // Concentrate goes elsewhere, so only the absolute permeate
                                    // return counts.
                                    _recovery_percent2 = _permeate_gpd2 / (_2Feed + _project.passList[1].RecirculationInfo.Permeate);
                                }
                            }
                        }
                        // Fraction to percent, e.g. 0.9 becomes 90.
                        _recovery_percent2 = _recovery_percent2 * 100;
                    }
                    // Flagged recovery: pass-2 concentrate is derived from the fresh feed and
                    // stored recovery.
                    if (_project.DesignCondition.useRecovery2 == true)
                    {
                        //recovery 유량 체크
                        _recovery_percent2 = _project.passList[1].Recovery;

                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.percent)//항균수가 퍼센트 값이라면..
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)//농축수가 퍼센트 값이라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // C2 = F2(1 - R)/(1 - R·r - (1 - R)·c). Example: F2 70, R 90%,
                                    // r = c = 0 gives 7.
                                    _concentrate_gpd2 = _2Feed * (1 - _recovery_percent2 / 100) /
                                        (1 - _recovery_percent2 / 100 * _project.passList[1].RecirculationInfo.Permeate / 100 -
                                        (1 - _recovery_percent2 / 100) * _project.passList[1].RecirculationInfo.Concentrate / 100);
                                }
                                else
                                {
                                    // Concentrate going elsewhere drops the c term from the
                                    // denominator.
                                    _concentrate_gpd2 = _2Feed * (1 - _recovery_percent2 / 100) /
                                        (1 - _recovery_percent2 / 100 * _project.passList[1].RecirculationInfo.Permeate / 100);
                                }
                            }
                            else//농축수가 퍼센트 값이 아니라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // The absolute concentrate return is added to the feed before
                                    // applying 1 - R.
                                    _concentrate_gpd2 = (_2Feed + _project.passList[1].RecirculationInfo.Concentrate) * (1 - _recovery_percent2 / 100) /
                                            (1 - _recovery_percent2 / 100 * _project.passList[1].RecirculationInfo.Permeate / 100);
                                }
                                else
                                {
                                    // Same form as the percent case with the concentrate term
                                    // dropped.
                                    _concentrate_gpd2 = _2Feed * (1 - _recovery_percent2 / 100) /
                                            (1 - _recovery_percent2 / 100 * _project.passList[1].RecirculationInfo.Permeate / 100);
                                }
                            }
                        }
                        else//항균수가 퍼센트 값이 아니라면..
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)//농축수가 퍼센트 값이라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // The absolute permeate return is added to the feed, and the
                                    // percent concentrate return stays in the denominator.
                                    _concentrate_gpd2 = (_2Feed + _project.passList[1].RecirculationInfo.Permeate) * (1 - _recovery_percent2 / 100) /
                                            (1 - (1 - _recovery_percent2 / 100) * _project.passList[1].RecirculationInfo.Concentrate / 100);
                                }
                                else
                                {
                                    // With concentrate going elsewhere, the result is simply (F2 +
                                    // absolute permeate return)(1 - R).
                                    _concentrate_gpd2 = (_2Feed + _project.passList[1].RecirculationInfo.Permeate) * (1 - _recovery_percent2 / 100);
                                }

                            }
                            else//농축수가 퍼센트 값이 아니라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // Both absolute returns are added to the feed: (F2 + C + P)(1
                                    // - R).
                                    _concentrate_gpd2 = (_2Feed + _project.passList[1].RecirculationInfo.Concentrate + _project.passList[1].RecirculationInfo.Permeate) * (1 - _recovery_percent2 / 100);
                                }
                                else
                                {
                                    // Only the absolute permeate return is added.
                                    _concentrate_gpd2 = (_2Feed + _project.passList[1].RecirculationInfo.Permeate) * (1 - _recovery_percent2 / 100);
                                }
                            }
                        }
                    }
                    // Flagged concentrate: pass-2 recovery is derived from the stored concentrate.
                    // This runs last, so it overrides a recovery derived from permeate above.
                    if (_project.DesignCondition.useConcentrate2 == true)
                    {
                        //Conc 유량 체크
                        _concentrate_gpd2 = _project.passList[1].ConcentrateFlow;

                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.percent)//항균수가 퍼센트 값이라면..
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)//농축수가 퍼센트 값이라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // R = (F2 - C(1 - c))/(F2 - C(r - c)). Example: F2 70, C 7,
                                    // ratios zero gives 63/70 = 0.9.
                                    _recovery_percent2 = (_2Feed - _concentrate_gpd2 * (1 - _project.passList[1].RecirculationInfo.Concentrate / 100)) /
                                        (_2Feed - _concentrate_gpd2 * (_project.passList[1].RecirculationInfo.Permeate / 100 - _project.passList[1].RecirculationInfo.Concentrate / 100));
                                }
                                else
                                {
                                    // Without a pass-2 concentrate return, R = (F2 - C)/(F2 -
                                    // C·r).
                                    _recovery_percent2 = (_2Feed - _concentrate_gpd2) / (_2Feed - _concentrate_gpd2 * _project.passList[1].RecirculationInfo.Permeate / 100);
                                }
                            }
                            else//농축수가 퍼센트 값이 아니라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // The absolute concentrate return appears in both numerator
                                    // and denominator.
                                    _recovery_percent2 = (_2Feed - _concentrate_gpd2 + _project.passList[1].RecirculationInfo.Concentrate) /
                                        (_2Feed - _concentrate_gpd2 * _project.passList[1].RecirculationInfo.Permeate / 100 + _project.passList[1].RecirculationInfo.Concentrate);
                                }
                                else
                                {
                                    // Same as the percent case without a concentrate return.
                                    _recovery_percent2 = (_2Feed - _concentrate_gpd2) / (_2Feed - _concentrate_gpd2 * _project.passList[1].RecirculationInfo.Permeate / 100);
                                }
                            }
                        }
                        else//항균수가 퍼센트 값이 아니라면..
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)//농축수가 퍼센트 값이라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // The absolute permeate return is added to numerator and
                                    // denominator; the percent concentrate return enters through
                                    // C·c.
                                    _recovery_percent2 = (_2Feed - _concentrate_gpd2 * (1 - _project.passList[1].RecirculationInfo.Concentrate / 100) + _project.passList[1].RecirculationInfo.Permeate) /
                                        (_2Feed + _concentrate_gpd2 * _project.passList[1].RecirculationInfo.Concentrate / 100 + _project.passList[1].RecirculationInfo.Permeate);
                                }
                                else
                                {
                                    // R = (F2 - C + P)/(F2 + P) with P the absolute permeate
                                    // return.
                                    _recovery_percent2 = (_2Feed - _concentrate_gpd2 + _project.passList[1].RecirculationInfo.Permeate) / (_2Feed + _project.passList[1].RecirculationInfo.Permeate);
                                }
                            }
                            else//농축수가 퍼센트 값이 아니라면 ..
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                {
                                    // Both returns absolute: R = 1 - C/(F2 + C_return + P_return).
                                    _recovery_percent2 = 1 - _concentrate_gpd2 / (_2Feed + _project.passList[1].RecirculationInfo.Concentrate + _project.passList[1].RecirculationInfo.Permeate);
                                }
                                else
                                {
                                    // Only the absolute permeate return enlarges the feed.
                                    _recovery_percent2 = 1 - _concentrate_gpd2 / (_2Feed + _project.passList[1].RecirculationInfo.Permeate);
                                }
                            }
                        }
                        // Fraction to percent.
                        _recovery_percent2 = _recovery_percent2 * 100;
                    }

                    // Flowrate completes the pass-2 set; the pass-2 feed shown and stored comes
                    // from its result, not from _2Feed directly.
                    QPlusLib.Q_Functions.Flowrate(ref _permeate_gpd2, ref _recovery_percent2, ref _feed_gpd2, ref _concentrate_gpd2);
                    // Overwrites the provisional pass-2 feed displayed earlier.
                    this.txt_Feed_2.EditValue = Q_Conversion.flowChangeForPrint(_feed_gpd2, _project.nowUnit.Flow, false);
                    this.txt_Permeate_2.EditValue = Q_Conversion.flowChangeForPrint(_permeate_gpd2, _project.nowUnit.Flow, false);
                    this.txt_Conc_2.EditValue = Q_Conversion.flowChangeForPrint(_concentrate_gpd2, _project.nowUnit.Flow, false);
                    this.txt_Rec_2.EditValue = _recovery_percent2;
                    // Pass-2 flux still reads the zero set at the start; it is replaced by the
                    // recalculation at the end.
                    txtAverageFlux2.EditValue = Q_Conversion.fluxChangeForPrint(_project.passList[1].AverageFlux, _project.nowUnit.Flux, false);

                    // Pass-2 split as a flow, with the same Simple-then-Partial precedence as for
                    // pass 1.
                    _split_gpd_pass2 = 0;
                    if (_project.passList[1].PermeateSplitInfo.Simple > 0
                    && _project.passList[1].PermeateSplitInfo.SimpleValueType == ValueType.percent)
                    {
                        // A percent split is applied to the pass 2 permeate shown in the text
                        // box, converted back to the save unit.
                        _split_gpd_pass2 = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow) * _project.passList[1].PermeateSplitInfo.Simple / 100;
                    }

                    // An absolute split value is taken as it is.
                    if (_project.passList[1].PermeateSplitInfo.Simple > 0 && _project.passList[1].PermeateSplitInfo.SimpleValueType != ValueType.percent)
                    {
                        _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Simple;
                    }

                    if (_project.passList[1].PermeateSplitInfo.Partial > 0
                             && _project.passList[1].PermeateSplitInfo.PartialValueType == ValueType.percent)
                    {
                        // Same text-box route as the Simple percent case.
                        _split_gpd_pass2 = Q_Conversion.flowChangeForSave(double.Parse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow) * _project.passList[1].PermeateSplitInfo.Partial / 100;
                    }

                    if (_project.passList[1].PermeateSplitInfo.Partial > 0 && _project.passList[1].PermeateSplitInfo.PartialValueType != ValueType.percent)
                    {
                        // A positive absolute Partial split overrides everything before it.
                        _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Partial;
                    }

                    // Pass-3 feed = pass-2 permeate minus its split.
                    _project.passList[2].FeedFlow = _permeate_gpd2 - _split_gpd_pass2;

                }
                else
                {
                    //데이터 초기화
                    this.txt_Permeate_2.EditValue = 0;
                    // Pass 2 off: its displayed and stored permeate, concentrate and recovery are
                    // zeroed and the check boxes cleared.
                    this.txt_Conc_2.EditValue = 0;
                    this.txt_Rec_2.EditValue = 0;

                    chkPermeate2.Checked = false;
                    chkConcentrate2.Checked = false;
                    chkRecovery2.Checked = false;
                    _project.passList[1].PermeateFlow = 0;
                    _project.passList[1].ConcentrateFlow = 0;
                    _project.passList[1].Recovery = 0;

                    // The permeate box was just set to 0, so a percent split evaluates to 0 here
                    // and only an absolute split value gives a nonzero result.
                    _split_gpd_pass2 = 0;

                    if (_project.passList[1].PermeateSplitInfo.Simple > 0
                    && _project.passList[1].PermeateSplitInfo.SimpleValueType == ValueType.percent)
                    {
                        _split_gpd_pass2 = double.Parse(txt_Permeate_2.EditValue.ToString()) * _project.passList[1].PermeateSplitInfo.Simple / 100;
                    }

                    if (_project.passList[1].PermeateSplitInfo.Simple > 0 && _project.passList[1].PermeateSplitInfo.SimpleValueType != ValueType.percent)
                    {
                        _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Simple;
                    }

                    if (_project.passList[1].PermeateSplitInfo.Partial > 0
                    && _project.passList[1].PermeateSplitInfo.PartialValueType == ValueType.percent)
                    {
                        _split_gpd_pass2 = double.Parse(txt_Permeate_2.EditValue.ToString()) * _project.passList[1].PermeateSplitInfo.Partial / 100;

                    }

                    if (_project.passList[1].PermeateSplitInfo.Partial > 0 && _project.passList[1].PermeateSplitInfo.PartialValueType != ValueType.percent)
                    {
                        _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Partial;
                    }

                    // _permeate_gpd2 is still zero in this branch, so the result is minus the
                    // split flow.
                    _project.passList[2].FeedFlow = _permeate_gpd2 - _split_gpd_pass2;

                    // The whole pass-2 group is disabled after its values are reset.
                    this.panel_2ndPassBox.Enabled = false;
                }

                // Final pass-2 feed: Flowrate's result, or zero when pass 2 is off. It replaces
                // the value set after the pass-1 split.
                _project.passList[1].FeedFlow = _feed_gpd2;



                //--------------------------------------------------------------------
                //시스템 계산(시스템은 pass1의 permeate와 pass2에 영향을 준다)
                //--------------------------------------------------------------------

                //pass1 pass2의 feed flow,permeate flow,recovery,conc flow 유량을 토대로 한 시스템 계산
                double _sys_feed_gpd = 0, _sys_permeate_gpd = 0, _sys_recovery_percent = 0, _sys_concentrate_gpd = 0;

                // Outside fixed-system mode the system totals are either reused or rebuilt from
                // the pass flows.
                if (_project.DesignCondition.useFixedSystemCalculations == false)
                {
                    // If all four stored system values are positive they are reused unchanged; a
                    // single zero among them triggers a rebuild.
                    if (_project.SystemVariables.SysPermeateFlow > 0 && _project.SystemVariables.SysRecovery > 0 && _project.SystemVariables.SysConcentrateFlow > 0 && _project.SystemVariables.SysFeedFlow > 0)
                    {
                        //시스템 재계산
                        _sys_feed_gpd = _project.SystemVariables.SysFeedFlow;
                        _sys_permeate_gpd = _project.SystemVariables.SysPermeateFlow;
                        _sys_recovery_percent = _project.SystemVariables.SysRecovery;
                        _sys_concentrate_gpd = _project.SystemVariables.SysConcentrateFlow;
                    }
                    else
                    {
                        // _p1_feed_gpd is the fresh pass-1 feed. _p2_feed_gpd carries the pass-2
                        // permeate recirculation flow. _p1_2nd_permeate_gpd is the pass-1 split
                        // flow. _recirc1, _recirc2 and _recirc3 are pass-2 concentrate returned to
                        // pass 1, pass-1 concentrate recirculation and pass-1 permeate
                        // recirculation.
                        double _p1_feed_gpd = 0;
                        double _p2_feed_gpd = 0;
                        double _p1_2nd_permeate_gpd = 0;
                        double _recirc1 = 0;
                        double _recirc2 = 0;
                        double _recirc3 = 0;

                        // The split flow is recomputed with the same precedence as
                        // _split_gpd_pass1, from the stored pass-1 permeate.
                        if (_project.passList[0].PermeateSplitInfo.Simple > 0
                    && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.percent)
                        {
                            _p1_2nd_permeate_gpd = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Simple / 100;
                        }

                        if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.percent)
                        {
                            _p1_2nd_permeate_gpd = _project.passList[0].PermeateSplitInfo.Simple;
                        }

                        if (_project.passList[0].PermeateSplitInfo.Partial > 0
                                 && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.percent)
                        {
                            _p1_2nd_permeate_gpd = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Partial / 100;
                        }

                        if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.percent)
                        {
                            _p1_2nd_permeate_gpd = _project.passList[0].PermeateSplitInfo.Partial;
                        }


                        //시스템 계산
                        if (_project.passList[1].usePass == false)
                        {
                            // Recirculation flows are counted only when pass-1 recirculation is
                            // switched on; percents are taken of the Flowrate results.
                            if (_project.passList[0].RecirculationInfo.UseRecirculation)
                            {
                                //pass1 recirculation percent를 유량으로 만들고
                                if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                    {
                                        _recirc2 = (_concentrate_gpd * (_project.passList[0].RecirculationInfo.Concentrate / 100));
                                    }
                                    else
                                    {
                                        _recirc2 = _project.passList[0].RecirculationInfo.Concentrate;
                                    }
                                }
                                if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                    {
                                        _recirc3 = (_permeate_gpd * (_project.passList[0].RecirculationInfo.Permeate / 100));
                                    }
                                    else
                                    {
                                        _recirc3 = _project.passList[0].RecirculationInfo.Permeate;
                                    }
                                }
                            }
                            // Fresh pass-1 feed = pass-1 feed minus recirculated flows. Example:
                            // 133 - 10 - 5 = 118.
                            _p1_feed_gpd = _feed_gpd - _recirc2 - _recirc3;
                            // SystemFlowRate receives the layout flags and pass flows and fills
                            // the four system values by ref.
                            QPlusLib.Q_Functions.SystemFlowRate(_project.passList[1].usePass, _project.passList[0].PermeateSplitInfo.useBypass, _p1_feed_gpd, _project.RawWaterBlending, _permeate_gpd, _permeate_gpd2, _p1_2nd_permeate_gpd, _recirc3, _p2_feed_gpd, ref _sys_feed_gpd, ref _sys_permeate_gpd, ref _sys_concentrate_gpd, ref _sys_recovery_percent);
                        }
                        else
                        {
                            // Two-pass layout: the same pass-1 recirculation flows as in the
                            // single-pass case.
                            if (_project.passList[0].RecirculationInfo.UseRecirculation)
                            {
                                //pass1 recirculation percent를 유량으로 만들고
                                if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                    {
                                        _recirc2 = (_concentrate_gpd * (_project.passList[0].RecirculationInfo.Concentrate / 100));
                                    }
                                    else
                                    {
                                        _recirc2 = _project.passList[0].RecirculationInfo.Concentrate;
                                    }
                                }
                                if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                    {
                                        _recirc3 = (_permeate_gpd * (_project.passList[0].RecirculationInfo.Permeate / 100));
                                    }
                                    else
                                    {
                                        _recirc3 = _project.passList[0].RecirculationInfo.Permeate;
                                    }
                                }
                            }

                            //pass2 recirculation percent를 유량으로 만들고
                            if (_project.passList[1].RecirculationInfo.UseRecirculation)
                            {
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    // Pass-2 concentrate counts against the pass-1 feed only when
                                    // it returns to pass 1.
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 1)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                        {
                                            _recirc1 = (_concentrate_gpd2 * (_project.passList[1].RecirculationInfo.Concentrate / 100));
                                        }
                                        else
                                        {
                                            _recirc1 = _project.passList[1].RecirculationInfo.Concentrate;
                                        }
                                    }
                                }
                            }
                            if (_project.passList[1].RecirculationInfo.UseRecirculation)
                            {
                                if (_project.passList[1].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.percent)
                                    {
                                        // A percent of the pass-2 permeate, or the absolute value,
                                        // goes into _p2_feed_gpd for SystemFlowRate.
                                        _p2_feed_gpd = (_permeate_gpd2 * (_project.passList[1].RecirculationInfo.Permeate / 100));
                                    }
                                    else
                                    {
                                        _p2_feed_gpd = _project.passList[1].RecirculationInfo.Permeate;
                                    }
                                }
                            }



                            // The pass-2 concentrate returned to pass 1 is also removed from the
                            // fresh pass-1 feed.
                            _p1_feed_gpd = _feed_gpd - _recirc2 - _recirc3 - _recirc1;
                            QPlusLib.Q_Functions.SystemFlowRate(_project.passList[1].usePass, _project.passList[0].PermeateSplitInfo.useBypass, _p1_feed_gpd, _project.RawWaterBlending, _permeate_gpd, _permeate_gpd2, _p1_2nd_permeate_gpd, _recirc3, _p2_feed_gpd, ref _sys_feed_gpd, ref _sys_permeate_gpd, ref _sys_concentrate_gpd, ref _sys_recovery_percent);
                        }
                    }
                }
                else
                {
                    // Fixed system permeate only: the system feed is rebuilt from the fresh pass-1
                    // feed, and recovery and concentrate follow from it.
                    if (_project.DesignCondition.useFixedSysPermeate == true && _project.DesignCondition.useFixedSysRecovery == false)
                    {
                        double _p1_feed_gpd = 0;
                        // Set when the formulas cannot run and the stored system values are used
                        // as they are.
                        bool _useStoredSys = false;

                        if (_project.passList[1].usePass == false)
                        {
                            // Single pass with one counted target; the recirculated flows are
                            // subtracted from the pass-1 feed.
                            if (FixPassRecoveryCount == 1)
                            {
                                // Despite the names these hold flows, not percents.
                                double PassRecirculationPermeatePercent = 0;
                                double PassRecirculationConcentratePercent = 0;

                                if (_project.passList[0].RecirculationInfo.UseRecirculation)
                                {
                                    if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                        {
                                            // A 100% (or 99.999999999999%) return is replaced by
                                            // 99.9% of the concentrate, matching the clamping used
                                            // in the pass-1 solve.
                                            if (_project.passList[0].RecirculationInfo.Concentrate / 100 == 1)
                                            {
                                                PassRecirculationConcentratePercent = (_concentrate_gpd * (0.999));
                                            }
                                            else if (_project.passList[0].RecirculationInfo.Concentrate / 100 == 0.99999999999999)
                                            {
                                                PassRecirculationConcentratePercent = (_concentrate_gpd * (0.999));
                                            }
                                            else
                                            {
                                                PassRecirculationConcentratePercent = (_concentrate_gpd * (_project.passList[0].RecirculationInfo.Concentrate / 100));

                                            }
                                        }
                                        else
                                        {
                                            // An absolute recirculation value is used as a flow.
                                            PassRecirculationConcentratePercent = _project.passList[0].RecirculationInfo.Concentrate;
                                        }
                                    }
                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                        {
                                            // The same 0.999 replacement for a full permeate
                                            // return.
                                            if (_project.passList[0].RecirculationInfo.Permeate / 100 == 1)
                                            {
                                                PassRecirculationPermeatePercent = (_permeate_gpd * (0.999));
                                            }
                                            else if (_project.passList[0].RecirculationInfo.Permeate / 100 == 0.99999999999999)
                                            {
                                                PassRecirculationPermeatePercent = (_permeate_gpd * (0.999));
                                            }
                                            else
                                            {
                                                PassRecirculationPermeatePercent = (_permeate_gpd * (_project.passList[0].RecirculationInfo.Permeate / 100));
                                            }
                                        }
                                        else
                                        {
                                            PassRecirculationPermeatePercent = _project.passList[0].RecirculationInfo.Permeate;
                                        }
                                    }
                                }
                                // Fresh pass-1 feed = pass-1 feed - concentrate return - permeate
                                // return.
                                _p1_feed_gpd = _feed_gpd - PassRecirculationConcentratePercent - PassRecirculationPermeatePercent;
                            }
                            else
                            {
                                // Without the recovery targets required by the formulas, the
                                // stored system values are used. They are kept as they are.
                                _useStoredSys = true;
                                _sys_feed_gpd = _project.SystemVariables.SysFeedFlow;
                                _sys_permeate_gpd = _project.SystemVariables.SysPermeateFlow;
                                _sys_recovery_percent = _project.SystemVariables.SysRecovery;
                                _sys_concentrate_gpd = _project.SystemVariables.SysConcentrateFlow;
                            }
                        }
                        else
                        {
                            // Two passes with two counted targets: pass-1 returns and pass-2
                            // concentrate returned to pass 1 are subtracted.
                            if (FixPassRecoveryCount == 2)
                            {
                                double PassRecirculationPermeatePercent1 = 0;
                                double PassRecirculationConcentratePercent1 = 0;
                                double PassRecirculationConcentratePercent2 = 0;
                                double PassRecirculationPermeatePercent2 = 0;


                                // Pass-1 returns are counted only when pass-1 recirculation is on.
                                if (_project.passList[0].RecirculationInfo.UseRecirculation)
                                {
                                    if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                        {
                                            if (_project.passList[0].RecirculationInfo.Concentrate / 100 == 1)
                                            {
                                                PassRecirculationConcentratePercent1 = (_concentrate_gpd * (0.999));
                                            }
                                            else if (_project.passList[0].RecirculationInfo.Concentrate / 100 == 0.99999999999999)
                                            {
                                                PassRecirculationConcentratePercent1 = (_concentrate_gpd * (0.999));
                                            }
                                            else
                                            {
                                                PassRecirculationConcentratePercent1 = (_concentrate_gpd * (_project.passList[0].RecirculationInfo.Concentrate / 100));

                                            }
                                        }
                                        else
                                        {
                                            PassRecirculationConcentratePercent1 = _project.passList[0].RecirculationInfo.Concentrate;
                                        }
                                    }
                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.percent)
                                        {
                                            if (_project.passList[0].RecirculationInfo.Permeate / 100 == 1)
                                            {
                                                PassRecirculationPermeatePercent1 = (_permeate_gpd * (0.999));
                                            }
                                            else if (_project.passList[0].RecirculationInfo.Permeate / 100 == 0.99999999999999)
                                            {
                                                PassRecirculationPermeatePercent1 = (_permeate_gpd * (0.999));
                                            }
                                            else
                                            {
                                                PassRecirculationPermeatePercent1 = (_permeate_gpd * (_project.passList[0].RecirculationInfo.Permeate / 100));

                                            }
                                        }
                                        else
                                        {
                                            PassRecirculationPermeatePercent1 = _project.passList[0].RecirculationInfo.Permeate;
                                        }
                                    }
                                }

                                // Pass-2 concentrate is counted only when it is directed to pass
                                // 1.
                                if (_project.passList[1].RecirculationInfo.UseRecirculation)
                                {
                                    if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[1].RecirculationInfo.targetPassNumber == 1)
                                        {
                                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.percent)
                                            {
                                                if (_project.passList[1].RecirculationInfo.Concentrate / 100 == 1)
                                                {
                                                    PassRecirculationConcentratePercent2 = (_concentrate_gpd2 * (0.999));
                                                }
                                                else if (_project.passList[1].RecirculationInfo.Concentrate / 100 == 0.99999999999999)
                                                {
                                                    PassRecirculationConcentratePercent2 = (_concentrate_gpd2 * (0.999));
                                                }
                                                else
                                                {
                                                    PassRecirculationConcentratePercent2 = (_concentrate_gpd2 * (_project.passList[1].RecirculationInfo.Concentrate / 100));
                                                }
                                            }
                                            else
                                            {
                                                PassRecirculationConcentratePercent2 = _project.passList[1].RecirculationInfo.Concentrate;
                                            }
                                        }
                                    }
                                }
                                // The pass-2 permeate return flow is computed here but not used in
                                // the fresh feed below.
                                if (_project.passList[1].RecirculationInfo.UseRecirculation)
                                {
                                    if (_project.passList[1].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.percent)
                                        {
                                            if (_project.passList[1].RecirculationInfo.Permeate / 100 == 1)
                                            {
                                                PassRecirculationPermeatePercent2 = (_permeate_gpd2 * (0.999));
                                            }
                                            else if (_project.passList[1].RecirculationInfo.Permeate / 100 == 0.99999999999999)
                                            {
                                                PassRecirculationPermeatePercent2 = (_permeate_gpd2 * (0.999));
                                            }
                                            else
                                            {
                                                PassRecirculationPermeatePercent2 = (_permeate_gpd2 * (_project.passList[1].RecirculationInfo.Permeate / 100));

                                            }
                                        }
                                        else
                                        {
                                            PassRecirculationPermeatePercent2 = _project.passList[1].RecirculationInfo.Permeate;
                                        }
                                    }
                                }
                                // Fresh pass-1 feed after removing the pass-1 returns and the
                                // pass-2 concentrate sent to pass 1.
                                _p1_feed_gpd = _feed_gpd - PassRecirculationConcentratePercent1 - PassRecirculationPermeatePercent1 - PassRecirculationConcentratePercent2;
                            }
                            else
                            {
                                // Other counts reuse the stored system values unchanged.
                                _useStoredSys = true;
                                _sys_feed_gpd = _project.SystemVariables.SysFeedFlow;
                                _sys_permeate_gpd = _project.SystemVariables.SysPermeateFlow;
                                _sys_recovery_percent = _project.SystemVariables.SysRecovery;
                                _sys_concentrate_gpd = _project.SystemVariables.SysConcentrateFlow;
                            }
                        }



                        // System permeate stays at its fixed target; system feed = fresh pass-1
                        // feed + blending. Example: 118 + 10 = 128, permeate 100 gives recovery
                        // 78.125% and concentrate 28.
                        if (!_useStoredSys)
                        {
                            _sys_permeate_gpd = _project.SystemVariables.SysPermeateFlow;
                            _sys_feed_gpd = _p1_feed_gpd + _project.RawWaterBlending;
                            if (_sys_feed_gpd > 0)
                            {
                                _sys_recovery_percent = _sys_permeate_gpd / _sys_feed_gpd * 100;
                                _sys_concentrate_gpd = _sys_feed_gpd - _sys_permeate_gpd;
                                // A recovery of 100% or more is not kept; recovery and concentrate
                                // are both shown as zero.
                                if (_sys_recovery_percent >= 100)
                                {
                                    _sys_recovery_percent = 0;
                                    _sys_concentrate_gpd = 0;
                                }
                            }
                            else
                            {
                                // A feed of zero or below gives zero recovery and concentrate
                                // instead of a division result.
                                _sys_recovery_percent = 0;
                                _sys_concentrate_gpd = 0;
                            }
                        }

                    }
                    else if (_project.DesignCondition.useFixedSysPermeate == true && _project.DesignCondition.useFixedSysRecovery == true)
                    {
                        //시스템 FEED
                        _sys_permeate_gpd = _project.SystemVariables.SysPermeateFlow;
                        // With both system targets fixed, feed = permeate/(recovery/100) and
                        // concentrate = feed - permeate. Example: 100 at 75% gives 133.3 and 33.3.
                        // Fixed recovery without fixed permeate matches no branch, so the system
                        // values stay zero.
                        _sys_recovery_percent = _project.SystemVariables.SysRecovery;

                        _sys_feed_gpd = _sys_permeate_gpd / (_sys_recovery_percent / 100);
                        _sys_concentrate_gpd = _sys_feed_gpd - _sys_permeate_gpd;

                    }
                }

                // A system recovery of zero makes the feed infinite above; these guards reset
                // infinite or NaN results to zero before display.
                if (double.IsNaN(_sys_recovery_percent))
                { _sys_recovery_percent = 0; }
                if (double.IsInfinity(_sys_recovery_percent))
                { _sys_recovery_percent = 0; }
                if (double.IsInfinity(_sys_feed_gpd))
                { _sys_feed_gpd = 0; }
                if (double.IsInfinity(_sys_concentrate_gpd))
                { _sys_concentrate_gpd = 0; }

                // System flows are converted for display; recovery is shown as a plain percent.
                this.txt_Sys_Feed_1.EditValue = Q_Conversion.flowChangeForPrint(_sys_feed_gpd, _project.nowUnit.Flow, false);
                this.txt_Sys_Permeate_1.EditValue = Q_Conversion.flowChangeForPrint(_sys_permeate_gpd, _project.nowUnit.Flow, false);
                this.txt_Sys_Conc_1.EditValue = Q_Conversion.flowChangeForPrint(_sys_concentrate_gpd, _project.nowUnit.Flow, false);
                this.txt_Sys_Rec_1.EditValue = _sys_recovery_percent;

                // Reset after use; the pass-3 feed that depended on it is already stored.
                _split_gpd_pass2 = 0;

                //--------------------------------------------------------------------
                //flux 재계산 with permeate gpd
                //--------------------------------------------------------------------
                Test = "5";
                // Average flux is calculated on _Project, the object returned by DeepCopy, and the
                // text boxes are filled from _Project rather than from _project.
                QPlusLib.Project _Project = DeepCopy<QPlusLib.Project>(_project);
                QPlusLib.QCalculate QCalcin = new QPlusLib.QCalculate();

                // Index 0 selects pass 1.
                QCalcin.getAverageFlux(ref _Project, 0);//평균 유속값 재계산
                txtAverageFlux1.EditValue = Q_Conversion.fluxChangeForPrint(_Project.passList[0].AverageFlux, _Project.nowUnit.Flux, false);

                if ((_project.passList[1] as QpassInfo).usePass)
                {
                    Console.WriteLine($"averageFlux 계산 pass2 시작");

                    // Pass-2 flux is zeroed on _Project before its recalculation.
                    _Project.passList[1].AverageFlux = 0;//초기화

                    QCalcin.getAverageFlux(ref _Project, 1);//평균 유속값 재계산
                    txtAverageFlux2.EditValue = Q_Conversion.fluxChangeForPrint(_Project.passList[1].AverageFlux, _Project.nowUnit.Flux, false);
                    Console.WriteLine($"averageFlux 계산 pass2 끝");
                }
                else
                {
                    // Pass 2 off: its flux box shows zero.
                    txtAverageFlux2.EditValue = 0;

                }

                Test = "7";
                // _isUpdatingNow is cleared here, once the refresh has run to the end without an
                // exception.
                _isUpdatingNow = false;

                // End of the write phase started at the top of the method.
                this._isWriting = false;

            }
            catch (Exception f)
            {
                // The message carries the step marker; the statements after the failing one,
                // including the flag resets, are skipped.
                System.Windows.Forms.MessageBox.Show(f.Message + "/step:" + Test);
            }
            // Exit trace, written whether or not an exception was caught.
            Console.WriteLine("leftpanel updateProjectInfo ended");
        }
    }
}
