/*
 * Recomputes the flow summary of a project with up to three passes and writes the results back
 * into the project, its design-condition flags and the control's own fields. Pass-1 feed,
 * permeate, recovery and concentrate are either taken from the checked design conditions or solved
 * back from a fixed system permeate, with or without a fixed system recovery, using recirculation
 * and bypass fractions. Pass 2 is then fed with pass-1 permeate, minus the bypass split and the
 * recirculated permeate. System totals follow last, either reused, rebuilt from the pass flows or
 * taken from the fixed values. Each stage reads what the stage before it left in _project and in
 * the local flow variables. The order of the stages therefore cannot change.
 */
using System;
using System.Windows.Forms;
using QPlusLib;
using System.Drawing.Drawing2D;
using System.CodeDom.Compiler;
using GemBox.Spreadsheet;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using ValueType = QPlusLib.ValueType;

namespace QPlus
{
    public partial class ucDesignConditionLeftbox : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Runs in three stages: pass 1, pass 2 and system totals. Each stage ends in a Q_Functions
        /// call or in direct arithmetic that settles its four values. Besides flows, it rewrites
        /// DesignCondition flags such as usePermeate, useFeed, useConcentrate, useRecovery and
        /// useConcentrate2, and in one path the matching checkboxes. The flag set seen after a call
        /// can therefore differ from the one before it. It assumes passList has at least three
        /// entries and reads the input values as they stand when it is called. Any exception is
        /// caught at the end and shown in a message box.
        /// </summary>
        internal void updateProjectInfoForSummary()
        {
            // _isWriting is raised for the whole recomputation and lowered only at the normal end
            // of the try block.
            this._isWriting = true;
            // Average flux of all three passes is zeroed before any flow is recomputed. Indexes 0
            // to 2 are used throughout, so a pass list with fewer than three entries throws here
            // and ends in the catch.
            this._project.passList[0].AverageFlux = 0;
            this._project.passList[1].AverageFlux = 0;
            this._project.passList[2].AverageFlux = 0;

            // step is appended to the text shown by the catch block. It holds "0" as set here.
            string step = "0";
            try
            {
                // nUse counts how many of the four pass-1 inputs are checked. Each check is also
                // mirrored into the matching _chk field, so the fields reflect the flags as they
                // were on entry, before the branches below rewrite them.
                int nUse = 0;

                if (_project.DesignCondition.useFeed == true)
                {
                    nUse++;
                    this._chkFeed = true;
                }
                else
                {
                    this._chkFeed = false;
                }
                if (_project.DesignCondition.usePermeate == true)
                {
                    nUse++;
                    this._chkPer = true;
                }
                else
                {
                    this._chkPer = false;
                }
                if (_project.DesignCondition.useConcentrate == true)
                {
                    nUse++;
                    this._chkConc = true;
                }
                else
                {
                    this._chkConc = false;
                }
                if (_project.DesignCondition.useRecovery == true)
                {
                    nUse++;
                    this._chkRec = true;
                }
                else
                {
                    this._chkRec = false;
                }

                // nUseRec counts recovery constraints that are both enabled and positive: pass-1
                // recovery, pass-2 recovery and fixed system recovery, giving 0 to 3. Example:
                // useRecovery with pass-1 Recovery 75 plus useFixedSysRecovery with SysRecovery 80
                // gives 2. The branches below want exactly 1 when pass 2 is off and exactly 2 when
                // it is on; any other count falls back to the checked pass-1 values.
                int nUseRec = 0;
                if (_project.DesignCondition.useRecovery == true)
                {
                    if (_project.passList[0].Recovery > 0)
                        nUseRec++;
                }
                if (_project.DesignCondition.useRecovery2 == true)
                {
                    if (_project.passList[1].Recovery > 0)
                        nUseRec++;
                }
                if (_project.DesignCondition.useFixedSysRecovery == true)
                {
                    if (_project.SystemVariables.SysRecovery > 0)
                        nUseRec++;
                }

                // Local pass-1 flows are fp for feed, pp for permeate, rp for recovery in percent
                // and cp for concentrate. They start at 0, and an unset one reaches
                // Q_Functions.Flowrate as 0.
                double fp = 0, pp = 0, rp = 0, cp = 0;

                // Without a fixed system permeate, pass 1 is driven only by its own checked
                // inputs. Unchecked values enter Flowrate as 0, and the four values after the call
                // are what every later stage uses.
                if (_project.DesignCondition.useFixedSysPermeate == false)
                {
                    if (_project.DesignCondition.useFeed == true)
                        fp = _project.passList[0].FeedFlow;
                    if (_project.DesignCondition.usePermeate == true)
                        pp = _project.passList[0].PermeateFlow;
                    if (_project.DesignCondition.useRecovery == true)
                        rp = _project.passList[0].Recovery;
                    if (_project.DesignCondition.useConcentrate == true)
                        cp = _project.passList[0].ConcentrateFlow;
                    Q_Functions.Flowrate(ref pp, ref rp, ref fp, ref cp);
                }
                else
                {
                    // sp is the pass-1 permeate split as a fraction. This first reading takes only
                    // percent-type splits, so an absolute split leaves sp at 0 here. When both
                    // Simple and Partial are positive percents, Partial is read last and wins. The
                    // bypass branches below read the split again, absolute values included.
                    double sp = 0;
                    if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                        sp = _project.passList[0].PermeateSplitInfo.Simple / 100;
                    if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                        sp = _project.passList[0].PermeateSplitInfo.Partial / 100;

                    // Fixed system permeate without fixed system recovery: pass-1 permeate is
                    // solved back from SysPermeateFlow. When pass 2 is on, pass-2 recovery is used
                    // as well.
                    if (_project.DesignCondition.useFixedSysPermeate == true && _project.DesignCondition.useFixedSysRecovery == false)
                    {
                        // With pass 2 off, the single-recovery case has a closed form. Any other
                        // recovery count loads the checked pass-1 values unchanged.
                        if (_project.passList[1].usePass == false)
                        {
                            // Only the count is checked here. The branch then uses pass-1 Recovery
                            // whichever constraint made the count 1.
                            if (nUseRec == 1)
                            {
                                // rcp1 is the pass-1 permeate recirculation. A percent value
                                // becomes a fraction; any other value type is used as the raw
                                // number.
                                double rcp1 = 0;
                                if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                        rcp1 = _project.passList[0].RecirculationInfo.Permeate / 100;
                                    else
                                        rcp1 = _project.passList[0].RecirculationInfo.Permeate;

                                    // A fraction of exactly 1, or the near-one literal below, is
                                    // replaced by 0.999. This keeps the 1 - rcp1 denominator in
                                    // the permeate formula from being zero. Other values near 1
                                    // pass through unchanged.
                                    if (rcp1 == 1)
                                    {
                                        rcp1 = 0.999;
                                    }
                                    else if (rcp1 == 0.99999999999)
                                    {
                                        rcp1 = 0.999;
                                    }
                                }

                                // Pass-1 permeate equals system permeate minus raw-water blending,
                                // plus the permeate that is sent back, grossed up by 1/(1 - rcp1).
                                // Example: SysPermeateFlow 100, RawWaterBlending 10 and rcp1 0.2
                                // give 100 - 10 + 100 × 0.2 / 0.8 = 115.
                                pp = _project.SystemVariables.SysPermeateFlow - _project.RawWaterBlending + _project.SystemVariables.SysPermeateFlow * rcp1 / (1 - rcp1);

                                rp = _project.passList[0].Recovery;

                                _project.passList[0].PermeateFlow = pp;

                                // The inputs are switched to recovery plus permeate, and the
                                // checkboxes are set to match. The next Flowrate call then works
                                // from the solved permeate and the given recovery, with feed and
                                // concentrate left for it.
                                this._project.DesignCondition.useRecovery = true;
                                this.chkRecovery.Checked = true;

                                this.chkPermeate.Checked = true;
                                this._project.DesignCondition.usePermeate = true;

                                this._project.DesignCondition.useFeed = false;
                                this.chkFeed.Checked = false;

                                this._project.DesignCondition.useConcentrate = false;
                                this.chkConcentrate.Checked = false;
                            }
                            else
                            {
                                // Fallback for an unexpected recovery count: the checked pass-1
                                // values are loaded as in the non-fixed path, and nothing is
                                // solved back.
                                if (_project.DesignCondition.useFeed == true)
                                    fp = _project.passList[0].FeedFlow;
                                if (_project.DesignCondition.usePermeate == true)
                                    pp = _project.passList[0].PermeateFlow;
                                if (_project.DesignCondition.useRecovery == true)
                                    rp = _project.passList[0].Recovery;
                                if (_project.DesignCondition.useConcentrate == true)
                                    cp = _project.passList[0].ConcentrateFlow;
                            }
                        }
                        else
                        {
                            // With pass 2 on, a closed form exists only when exactly two
                            // recoveries count and both pass recoveries are enabled. Otherwise the
                            // checked values are loaded.
                            if (nUseRec == 2)
                            {
                                if (_project.DesignCondition.useRecovery == true && _project.DesignCondition.useRecovery2 == true)
                                {
                                    rp = _project.passList[0].Recovery;

                                    // Recoveries are percents, so they are divided by 100 to give
                                    // the fractions the formulas need. rec2 is the pass-2 recovery
                                    // fraction.
                                    double rp1 = rp / 100;
                                    double rec2 = _project.passList[1].Recovery / 100;

                                    // In this branch rcp1e is the pass-2 permeate recirculation,
                                    // rcp1c is the pass-2 concentrate recirculation, and rcp2 is
                                    // the pass-1 permeate recirculation. The same names carry
                                    // other meanings in later branches. Each one uses the same
                                    // percent conversion and the same 0.999 cap.
                                    double rcp1e = 0;
                                    if (_project.passList[1].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                            rcp1e = _project.passList[1].RecirculationInfo.Permeate / 100;
                                        else
                                            rcp1e = _project.passList[1].RecirculationInfo.Permeate;

                                        if (rcp1e == 1)
                                        {
                                            rcp1e = 0.999;
                                        }
                                        else if (rcp1e == 0.99999999999)
                                        {
                                            rcp1e = 0.999;
                                        }
                                    }

                                    // Pass-2 concentrate recirculation counts here only when its
                                    // targetPassNumber is 2, meaning it returns into pass 2. A
                                    // target of 1 leaves rcp1c at 0.
                                    double rcp1c = 0;
                                    if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                        {
                                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                                rcp1c = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                            else
                                                rcp1c = _project.passList[1].RecirculationInfo.Concentrate;

                                            if (rcp1c == 1)
                                            {
                                                rcp1c = 0.999;
                                            }
                                            else if (rcp1c == 0.99999999999)
                                            {
                                                rcp1c = 0.999;
                                            }
                                        }

                                    }

                                    double rcp2 = 0;
                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                            rcp2 = _project.passList[0].RecirculationInfo.Permeate / 100;
                                        else
                                            rcp2 = _project.passList[0].RecirculationInfo.Permeate;

                                        if (rcp2 == 1)
                                        {
                                            rcp2 = 0.999;
                                        }
                                        else if (rcp2 == 0.99999999999)
                                        {
                                            rcp2 = 0.999;
                                        }
                                    }

                                    // Without bypass, sp enters both the numerator path and the
                                    // denominator. Example with no recirculation: the formula
                                    // reduces to SysPermeateFlow / (sp + rec2 × (1 - sp)).
                                    // SysPermeateFlow 80, sp 0.1 and rec2 0.8 give 80 / 0.82 ≈
                                    // 97.56. With sp 0 it is 80 / 0.8 = 100.
                                    if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                    {
                                        pp = (_project.SystemVariables.SysPermeateFlow / (1 - rcp1e) - rec2 * _project.SystemVariables.SysPermeateFlow / (1 - rcp1e) * (rcp1e + rcp1c * (1 - rec2) / rec2)) / (sp / (1 - rcp1e) + rec2 * (1 - sp - rcp2 - sp / (1 - rcp1e) * (rcp1e + rcp1c * (1 - rec2) / rec2)));

                                        _project.passList[0].PermeateFlow = pp;
                                    }
                                    else
                                    {
                                        // With bypass on, the split is read again. pbypassType is
                                        // true for a percent split held as a fraction, and false
                                        // for an absolute flow. The checks run in the order Simple
                                        // percent, Partial percent, Simple absolute, Partial
                                        // absolute. The last one that matches sets both sp and
                                        // pbypassType.
                                        bool pbypassType = false;
                                        if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                                        {
                                            sp = _project.passList[0].PermeateSplitInfo.Simple / 100;
                                            pbypassType = true;
                                        }
                                        if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                                        {
                                            sp = _project.passList[0].PermeateSplitInfo.Partial / 100;
                                            pbypassType = true;
                                        }
                                        if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
                                        {
                                            sp = _project.passList[0].PermeateSplitInfo.Simple;
                                            pbypassType = false;
                                        }
                                        if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.Percent)
                                        {
                                            sp = _project.passList[0].PermeateSplitInfo.Partial;
                                            pbypassType = false;
                                        }

                                        if (pbypassType == true)
                                        {
                                            // Percent bypass removes the fraction sp from the
                                            // pass-1 permeate fed onward, so it sits only in the
                                            // denominator. Example with no recirculation:
                                            // SysPermeateFlow 80, rec2 0.8 and sp 0.1 give 80 /
                                            // (0.8 × 0.9) ≈ 111.11.
                                            pp = (_project.SystemVariables.SysPermeateFlow / (1 - rcp1e) - rec2 * _project.SystemVariables.SysPermeateFlow / (1 - rcp1e) * (rcp1e + rcp1c * (1 - rec2) / rec2)) / (rec2 * (1 - sp - rcp2));

                                            _project.passList[0].PermeateFlow = pp;
                                        }
                                        else
                                        {
                                            // Absolute bypass adds rec2 × sp to the numerator
                                            // instead of scaling the denominator. Example with no
                                            // recirculation: SysPermeateFlow 80, rec2 0.8 and sp
                                            // 10 give (80 + 8) / 0.8 = 110.
                                            pp = (_project.SystemVariables.SysPermeateFlow / (1 - rcp1e) + rec2 * sp - rec2 * _project.SystemVariables.SysPermeateFlow / (1 - rcp1e) * (rcp1e + rcp1c * (1 - rec2) / rec2)) / (rec2 * (1 - rcp2));

                                            _project.passList[0].PermeateFlow = pp;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The count or the recovery flags did not allow a closed form, so
                                // the checked pass-1 values are passed on unchanged.
                                if (_project.DesignCondition.useFeed == true)
                                    fp = _project.passList[0].FeedFlow;
                                if (_project.DesignCondition.usePermeate == true)
                                    pp = _project.passList[0].PermeateFlow;
                                if (_project.DesignCondition.useRecovery == true)
                                    rp = _project.passList[0].Recovery;
                                if (_project.DesignCondition.useConcentrate == true)
                                    cp = _project.passList[0].ConcentrateFlow;
                            }
                        }
                    }
                    else if (_project.DesignCondition.useFixedSysPermeate == true && _project.DesignCondition.useFixedSysRecovery == true)
                    {
                        // Fixed system permeate and fixed system recovery: the total system feed
                        // is known as SysPermeateFlow / (SysRecovery / 100). This lets concentrate
                        // be solved as well as permeate.
                        if (_project.passList[1].usePass == false)
                        {
                            // Pass 2 off with one counting recovery. The sub-branch depends on
                            // whether pass-1 recovery is the enabled one.
                            if (nUseRec == 1)
                            {
                                // Pass-1 recovery enabled: the same permeate formula as the
                                // fixed-permeate-only case is used. The flags end as permeate plus
                                // recovery. Unlike that case, the checkboxes are not touched here.
                                if (_project.DesignCondition.useRecovery == true)
                                {
                                    double rcp1 = 0;
                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                            rcp1 = _project.passList[0].RecirculationInfo.Permeate / 100;
                                        else
                                            rcp1 = _project.passList[0].RecirculationInfo.Permeate;

                                        if (rcp1 == 1)
                                        {
                                            rcp1 = 0.999;
                                        }
                                        else if (rcp1 == 0.99999999999)
                                        {
                                            rcp1 = 0.999;
                                        }
                                    }

                                    pp = _project.SystemVariables.SysPermeateFlow - _project.RawWaterBlending + _project.SystemVariables.SysPermeateFlow * rcp1 / (1 - rcp1);

                                    rp = _project.passList[0].Recovery;

                                    _project.passList[0].PermeateFlow = pp;

                                    this._project.DesignCondition.usePermeate = true;

                                    this._project.DesignCondition.useFeed = false;

                                    this._project.DesignCondition.useConcentrate = false;
                                }
                                else
                                {
                                    // Pass-1 recovery not enabled: permeate is solved as above.
                                    // Concentrate is then solved from the system feed w1, so the
                                    // flags end as permeate plus concentrate. In this branch pp is
                                    // not stored into passList[0].PermeateFlow.
                                    double rcp1 = 0;
                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                            rcp1 = _project.passList[0].RecirculationInfo.Permeate / 100;
                                        else
                                            rcp1 = _project.passList[0].RecirculationInfo.Permeate;

                                        if (rcp1 == 1)
                                        {
                                            rcp1 = 0.999;
                                        }
                                        else if (rcp1 == 0.99999999999)
                                        {
                                            rcp1 = 0.999;
                                        }
                                    }

                                    pp = _project.SystemVariables.SysPermeateFlow - _project.RawWaterBlending + _project.SystemVariables.SysPermeateFlow * rcp1 / (1 - rcp1);

                                    // w1 is the total system feed implied by the fixed values.
                                    // Example: SysPermeateFlow 80 at SysRecovery 80 gives 80 / 0.8
                                    // = 100.
                                    double w1 = _project.SystemVariables.SysPermeateFlow / (_project.SystemVariables.SysRecovery / 100);

                                    rcp1 = 0;
                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                            rcp1 = _project.passList[0].RecirculationInfo.Permeate / 100;
                                        else
                                            rcp1 = _project.passList[0].RecirculationInfo.Permeate;

                                        if (rcp1 == 1)
                                        {
                                            rcp1 = 0.999;
                                        }
                                        else if (rcp1 == 0.99999999999)
                                        {
                                            rcp1 = 0.999;
                                        }
                                    }

                                    // Here rcp2 is the pass-1 concentrate recirculation, capped
                                    // like the others so that 1 - rcp2 stays nonzero.
                                    double rcp2 = 0;
                                    if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                            rcp2 = _project.passList[0].RecirculationInfo.Concentrate / 100;
                                        else
                                            rcp2 = _project.passList[0].RecirculationInfo.Concentrate;

                                        if (rcp2 == 1)
                                        {
                                            rcp2 = 0.999;
                                        }
                                        else if (rcp2 == 0.99999999999)
                                        {
                                            rcp2 = 0.999;
                                        }
                                    }

                                    // Concentrate is what remains of the system feed after
                                    // blending and net pass-1 permeate, grossed up for the
                                    // recirculated share. Example: w1 100, blending 0, pp 80 and
                                    // no recirculation give cp = 20. With rcp2 0.2 it is 20 / 0.8
                                    // = 25.
                                    cp = (w1 - _project.RawWaterBlending - pp * (1 - rcp1)) / (1 - rcp2);

                                    this._project.DesignCondition.usePermeate = true;

                                    this._project.DesignCondition.useFeed = false;

                                    this._project.DesignCondition.useConcentrate = true;
                                }
                            }
                            else
                            {
                                if (_project.DesignCondition.useFeed == true)
                                    fp = _project.passList[0].FeedFlow;
                                if (_project.DesignCondition.usePermeate == true)
                                    pp = _project.passList[0].PermeateFlow;
                                if (_project.DesignCondition.useRecovery == true)
                                    rp = _project.passList[0].Recovery;
                                if (_project.DesignCondition.useConcentrate == true)
                                    cp = _project.passList[0].ConcentrateFlow;
                            }
                        }
                        else
                        {
                            // Pass 2 on: the closed forms need exactly two counting recoveries.
                            // One of them is the fixed system recovery, and the other is one of
                            // the two pass recoveries.
                            if (nUseRec == 2)
                            {
                                // w1 is the total system feed, and w2 = w1 - SysPermeateFlow is
                                // the total system concentrate. Example: 80 at 80 percent gives w1
                                // = 100 and w2 = 20.
                                double w1 = _project.SystemVariables.SysPermeateFlow / (_project.SystemVariables.SysRecovery / 100);
                                double w2 = w1 - _project.SystemVariables.SysPermeateFlow;

                                // In this branch rcp1 is the pass-2 permeate recirculation and
                                // rcp3 the pass-1 permeate recirculation. rcp3e is the pass-1
                                // concentrate recirculation. The pass-2 concentrate recirculation
                                // lands in rcp2 when it targets pass 2, and in rcp2e when it
                                // targets pass 1. Any other target number leaves both at 0.
                                double rcp1 = 0;
                                if (_project.passList[1].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                        rcp1 = _project.passList[1].RecirculationInfo.Permeate / 100;
                                    else
                                        rcp1 = _project.passList[1].RecirculationInfo.Permeate;

                                    if (rcp1 == 1)
                                    {
                                        rcp1 = 0.999;
                                    }
                                    else if (rcp1 == 0.99999999999)
                                    {
                                        rcp1 = 0.999;
                                    }
                                }

                                double rcp2 = 0;
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                            rcp2 = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                        else
                                            rcp2 = _project.passList[1].RecirculationInfo.Concentrate;

                                        if (rcp2 == 1)
                                        {
                                            rcp2 = 0.999;
                                        }
                                        else if (rcp2 == 0.99999999999)
                                        {
                                            rcp2 = 0.999;
                                        }
                                    }
                                }

                                double rcp2e = 0;
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 1)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                            rcp2e = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                        else
                                            rcp2e = _project.passList[1].RecirculationInfo.Concentrate;

                                        if (rcp2e == 1)
                                        {
                                            rcp2e = 0.999;
                                        }
                                        else if (rcp2e == 0.99999999999)
                                        {
                                            rcp2e = 0.999;
                                        }
                                    }
                                }

                                double rcp3 = 0;
                                if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                        rcp3 = _project.passList[0].RecirculationInfo.Permeate / 100;
                                    else
                                        rcp3 = _project.passList[0].RecirculationInfo.Permeate;

                                    if (rcp3 == 1)
                                    {
                                        rcp3 = 0.999;
                                    }
                                    else if (rcp3 == 0.99999999999)
                                    {
                                        rcp3 = 0.999;
                                    }
                                }

                                double rcp3e = 0;
                                if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                        rcp3e = _project.passList[0].RecirculationInfo.Concentrate / 100;
                                    else
                                        rcp3e = _project.passList[0].RecirculationInfo.Concentrate;

                                    if (rcp3e == 1)
                                    {
                                        rcp3e = 0.999;
                                    }
                                    else if (rcp3e == 0.99999999999)
                                    {
                                        rcp3e = 0.999;
                                    }
                                }

                                // The bypass split is read again with the same last-match-wins
                                // order as above, so sp and pbypassType are final before either
                                // recovery case uses them.
                                bool pbypassType = false;
                                if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                                {
                                    sp = _project.passList[0].PermeateSplitInfo.Simple / 100;
                                    pbypassType = true;
                                }
                                if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                                {
                                    sp = _project.passList[0].PermeateSplitInfo.Partial / 100;
                                    pbypassType = true;
                                }
                                if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
                                {
                                    sp = _project.passList[0].PermeateSplitInfo.Simple;
                                    pbypassType = false;
                                }
                                if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.Percent)
                                {
                                    sp = _project.passList[0].PermeateSplitInfo.Partial;
                                    pbypassType = false;
                                }

                                // Only pass-1 recovery enabled: pass-1 permeate is solved from the
                                // system feed, correcting for all recirculation paths. When both
                                // or neither pass recovery flag is set, neither this block nor the
                                // next runs, and pp, rp and cp keep their starting zeros.
                                if (_project.DesignCondition.useRecovery == true && _project.DesignCondition.useRecovery2 == false)
                                {
                                    rp = _project.passList[0].Recovery;

                                    double rp1 = rp / 100;

                                    if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                    {
                                        // Example with no recirculation and no bypass: every rcp
                                        // term is 0, so pp = w1 × rp1. w1 100 and pass-1 Recovery
                                        // 75 give pp = 75.
                                        pp = (w1 * rp1 + rcp2e * w2 * rp1 / (1 - (rcp2e + rcp2))) / (1 - rcp3 * rp1 - rcp3e * (1 - rp1) + (1 - rp1) * rcp2e * (1 - rcp2) / (1 - (rcp2e + rcp2)));

                                        _project.passList[0].PermeateFlow = pp;
                                    }
                                    else    //bypass yes
                                    {
                                        if (pbypassType == true)
                                        {
                                            // Percent bypass enters as an extra rcp2e × rp1 × sp
                                            // term in the denominator. It matters only when pass-2
                                            // concentrate returns to pass 1, because every sp term
                                            // here is multiplied by rcp2e.
                                            pp = (w1 * rp1 + rcp2e * w2 * rp1 / (1 - (rcp2e + rcp2))) / (1 - rcp3 * rp1 - rcp3e * (1 - rp1) + ((1 - rp1) * rcp2e * (1 - rcp2) + rcp2e * rp1 * sp) / (1 - (rcp2e + rcp2)));

                                            _project.passList[0].PermeateFlow = pp;
                                        }
                                        else
                                        {
                                            // Absolute bypass is subtracted from the system
                                            // concentrate w2 in the numerator. Like the percent
                                            // form, it has effect only when rcp2e is nonzero.
                                            pp = (w1 * rp1 + rcp2e * rp1 * (w2 - sp) / (1 - (rcp2e + rcp2))) / (1 - rcp3 * rp1 - rcp3e * (1 - rp1) + (1 - rp1) * rcp2e * (1 - rcp2) / (1 - (rcp2e + rcp2)));

                                            _project.passList[0].PermeateFlow = pp;
                                        }
                                    }

                                    this._project.DesignCondition.usePermeate = true;

                                    this._project.DesignCondition.useFeed = false;

                                    this._project.DesignCondition.useConcentrate = false;
                                }
                                // Only pass-2 recovery enabled: pass-1 permeate is solved first.
                                // Pass-2 permeate and its concentrate follow from it, and pass-1
                                // concentrate is solved last. The flags end as permeate plus
                                // concentrate, with recovery off.
                                if (_project.DesignCondition.useRecovery == false && _project.DesignCondition.useRecovery2 == true)
                                {
                                    double rec2 = _project.passList[1].Recovery / 100;

                                    if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                    {
                                        // Example with no recirculation, no bypass and sp 0: pp =
                                        // SysPermeateFlow / rec2. SysPermeateFlow 80 and pass-2
                                        // Recovery 80 give pp = 100.
                                        pp = _project.SystemVariables.SysPermeateFlow * (1 / rec2 - rcp1 - rcp2 * (1 - rec2) / rec2) / ((1 - sp - rcp3) * (1 - rcp1) + sp * (1 / rec2 - rcp1 - rcp2 * (1 - rec2) / rec2));

                                        _project.passList[0].PermeateFlow = pp;
                                    }
                                    else
                                    {
                                        if (pbypassType == true)
                                        {
                                            pp = _project.SystemVariables.SysPermeateFlow * (1 / rec2 - rcp1 - rcp2 * (1 - rec2) / rec2) / ((1 - sp - rcp3) * (1 - rcp1));

                                            _project.passList[0].PermeateFlow = pp;
                                        }
                                        else
                                        {
                                            pp = (sp * (1 - rcp1) + _project.SystemVariables.SysPermeateFlow * (1 / rec2 - rcp1 - rcp2 * (1 - rec2) / rec2)) / ((1 - rcp3) * (1 - rcp1));

                                            _project.passList[0].PermeateFlow = pp;
                                        }
                                    }

                                    // Without bypass, pass-2 permeate is the system permeate less
                                    // the split share of pass-1 permeate, grossed up for pass-2
                                    // permeate recirculation, and it is stored. With bypass the
                                    // split is not subtracted, and the value stays local. Example:
                                    // 80, pp 100, sp 0 and rcp1 0 give perm2 = 80.
                                    double perm2 = 0;

                                    if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                    {
                                        perm2 = (_project.SystemVariables.SysPermeateFlow - pp * sp) / (1 - rcp1);

                                        _project.passList[1].PermeateFlow = perm2;
                                    }
                                    else
                                    {
                                        perm2 = _project.SystemVariables.SysPermeateFlow / (1 - rcp1);
                                    }

                                    // ppExcp2 is the pass-2 concentrate implied by its permeate
                                    // and recovery. Example: perm2 80 at rec2 0.8 gives 80 × 0.2 /
                                    // 0.8 = 20.
                                    double ppExcp2 = perm2 * (1 - rec2) / rec2;

                                    // Pass-1 concentrate balances the system feed against net
                                    // pass-1 permeate, plus the pass-2 concentrate returned to
                                    // pass 1. Example with no recirculation: w1 160 (80 at 50
                                    // percent) and pp 100 give cp = 60.
                                    cp = (w1 - pp * (1 - rcp3) + ppExcp2 * rcp2e) / (1 - rcp3e);

                                    _project.passList[0].ConcentrateFlow = cp;

                                    _project.DesignCondition.useConcentrate = true;

                                    this._project.DesignCondition.usePermeate = true;

                                    this._project.DesignCondition.useFeed = false;

                                    this._project.DesignCondition.useRecovery = false;
                                }

                                // Flowrate runs here on the solved values, and again after the
                                // branches for every fixed-permeate path. The values reaching pass
                                // 2 are those left after the second call.
                                Q_Functions.Flowrate(ref pp, ref rp, ref fp, ref cp);
                            }
                            else
                            {
                                if (_project.DesignCondition.useFeed == true)
                                    fp = _project.passList[0].FeedFlow;
                                if (_project.DesignCondition.usePermeate == true)
                                    pp = _project.passList[0].PermeateFlow;
                                if (_project.DesignCondition.useRecovery == true)
                                    rp = _project.passList[0].Recovery;
                                if (_project.DesignCondition.useConcentrate == true)
                                    cp = _project.passList[0].ConcentrateFlow;
                            }
                        }
                    }
                    // Every fixed-permeate path ends here. Unset values enter as 0, and the four
                    // values after the call are the pass-1 results used below.
                    Q_Functions.Flowrate(ref pp, ref rp, ref fp, ref cp);
                }
                // Pass-2 feed is set three times in this method: to pp here, to pp minus the
                // pass-1 split further down, and finally to fp2. Nothing between here and the
                // second assignment reads it.
                _project.passList[1].FeedFlow = pp;

                // Extra step for one case only: fixed system calculations, two counting
                // recoveries, both system values fixed, and only pass-1 recovery enabled. It
                // solves pass-2 concentrate and switches useConcentrate2 on. The pass-2 stage
                // below then derives pass-2 recovery from that concentrate.
                if (_project.DesignCondition.useFixedSystemCalculations == true)
                {
                    if (nUseRec == 2)
                    {
                        if (_project.DesignCondition.useFixedSysPermeate == true && _project.DesignCondition.useFixedSysRecovery == true)
                        {
                            if (_project.DesignCondition.useRecovery == true && _project.DesignCondition.useRecovery2 == false)
                            {
                                // rcp2 and rcp3 split the pass-2 concentrate recirculation by
                                // target pass, 2 or 1. rcp4 is the pass-1 concentrate
                                // recirculation. w3 and w4 are system feed and system concentrate,
                                // computed as w1 and w2 are above.
                                double conc2 = 0;
                                double rcp2 = 0;
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                            rcp2 = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                        else
                                            rcp2 = _project.passList[1].RecirculationInfo.Concentrate;

                                        if (rcp2 == 1)
                                        {
                                            rcp2 = 0.999;
                                        }
                                        else if (rcp2 == 0.99999999999)
                                        {
                                            rcp2 = 0.999;
                                        }
                                    }

                                }

                                double rcp3 = 0;
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 1)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                            rcp3 = _project.passList[1].RecirculationInfo.Concentrate / 100;
                                        else
                                            rcp3 = _project.passList[1].RecirculationInfo.Concentrate;

                                        if (rcp3 == 1)
                                        {
                                            rcp3 = 0.999;
                                        }
                                        else if (rcp3 == 0.99999999999)
                                        {
                                            rcp3 = 0.999;
                                        }
                                    }
                                }

                                double w3 = _project.SystemVariables.SysPermeateFlow / (_project.SystemVariables.SysRecovery / 100);
                                double w4 = w3 - _project.SystemVariables.SysPermeateFlow;

                                double rcp4 = 0;
                                if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                        rcp4 = _project.passList[0].RecirculationInfo.Concentrate / 100;
                                    else
                                        rcp4 = _project.passList[0].RecirculationInfo.Concentrate;

                                    if (rcp4 == 1)
                                    {
                                        rcp4 = 0.999;
                                    }
                                    else if (rcp4 == 0.99999999999)
                                    {
                                        rcp4 = 0.999;
                                    }
                                }

                                if (_project.passList[0].PermeateSplitInfo.useBypass == false)
                                {
                                    // Pass-2 concentrate is the system concentrate less the net
                                    // pass-1 concentrate, grossed up for its own recirculation.
                                    // Example: w3 100, w4 20, cp 15 and no recirculation give
                                    // conc2 = 5.
                                    conc2 = (w4 - cp * (1 - rcp4)) / (1 - (rcp3 + rcp2));
                                }
                                else
                                {
                                    bool pbypassType = false;
                                    double sp = 0;
                                    if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                                    {
                                        sp = _project.passList[0].PermeateSplitInfo.Simple / 100;
                                        pbypassType = true;
                                    }
                                    if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                                    {
                                        sp = _project.passList[0].PermeateSplitInfo.Partial / 100;
                                        pbypassType = true;
                                    }
                                    if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
                                    {
                                        sp = _project.passList[0].PermeateSplitInfo.Simple;
                                        pbypassType = false;
                                    }
                                    if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.Percent)
                                    {
                                        sp = _project.passList[0].PermeateSplitInfo.Partial;
                                        pbypassType = false;
                                    }

                                    if (pbypassType == true)
                                    {
                                        // Percent bypass also takes pp × sp out of the system
                                        // concentrate balance. Example: w4 20, cp 15, pp 100 and
                                        // sp 0.02 give conc2 = 3.
                                        conc2 = (w4 - cp * (1 - rcp4) - pp * sp) / (1 - (rcp3 + rcp2));
                                    }
                                    else
                                    {
                                        // Absolute bypass subtracts the split flow sp itself. This
                                        // branch also writes pp back into pass-1 PermeateFlow.
                                        conc2 = (w4 - cp * (1 - rcp4) - sp) / (1 - (rcp3 + rcp2));

                                        _project.passList[0].PermeateFlow = pp;
                                    }
                                }

                                // A zero divisor makes conc2 infinite, and it is then stored as 0
                                // instead. A NaN result is not replaced.
                                if (double.IsInfinity(conc2) == true)
                                {
                                    conc2 = 0;
                                }

                                _project.passList[1].ConcentrateFlow = conc2;

                                _project.DesignCondition.useConcentrate2 = true;
                            }
                        }
                    }
                }

                // _split_gpd_pass1 is the pass-1 permeate split as a flow. A percent split is
                // taken of the stored passList[0].PermeateFlow, not of the local pp. A Partial
                // value always overrides a Simple one, because it is checked later. Example:
                // PermeateFlow 100 with Simple 10 percent gives 10.
                _split_gpd_pass1 = 0;
                if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                {
                    _split_gpd_pass1 = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Simple / 100;
                }
                if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
                {
                    _split_gpd_pass1 = _project.passList[0].PermeateSplitInfo.Simple;
                }
                if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                {
                    _split_gpd_pass1 = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Partial / 100;
                }
                if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.Percent)
                {
                    _split_gpd_pass1 = _project.passList[0].PermeateSplitInfo.Partial;
                }
                // Pass-2 feed becomes pass-1 permeate minus the split. This value too is replaced
                // by fp2 at the end of the pass-2 stage.
                _project.passList[1].FeedFlow = pp - _split_gpd_pass1;

                // fp2, pp2, rp2 and cp2 are the pass-2 flows, with recovery in percent. They stay
                // 0 when pass 2 is off, and the system stage reads pp2 and cp2 as they stand.
                double fp2 = 0, pp2 = 0, rp2 = 0, cp2 = 0;
                if (_project.passList[1].usePass)
                {
                    // nUse is reset and counts the checked pass-2 inputs: permeate, concentrate
                    // and recovery.
                    nUse = 0;

                    if (_project.DesignCondition.usePermeate2 == true)
                    {
                        nUse++;
                    }
                    if (_project.DesignCondition.useConcentrate2 == true)
                    {
                        nUse++;
                    }
                    if (_project.DesignCondition.useRecovery2 == true)
                    {
                        nUse++;
                    }
                    double feed2 = 0;

                    // cp1xEcp21 is the pass-1 permeate sent back as recirculation: a percent of
                    // pp, or a raw flow. It is not capped at 0.999 here.
                    double cp1xEcp21 = 0;
                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                    {
                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                            cp1xEcp21 = pp * _project.passList[0].RecirculationInfo.Permeate / 100;
                        else
                            cp1xEcp21 = _project.passList[0].RecirculationInfo.Permeate;
                    }

                    // feed2 is the pass-1 permeate that actually reaches pass 2. Example: pp 100,
                    // split 10 and recirculation 5 percent give 100 - 10 - 5 = 85.
                    feed2 = pp - _split_gpd_pass1 - cp1xEcp21;

                    // The three pass-2 blocks run in the order permeate, recovery, concentrate.
                    // Each later one that is enabled overwrites rp2, so a checked concentrate
                    // decides the recovery that Flowrate receives. In every formula, percent
                    // recirculation is scaled by a flow, while absolute recirculation is added to
                    // feed2. Concentrate recirculation enters only when it targets pass 2.
                    if (_project.DesignCondition.usePermeate2 == true)
                    {
                        pp2 = _project.passList[1].PermeateFlow;
                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.Percent)
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                            {
                                // Recovery from given permeate. Example: feed2 85, pp2 68,
                                // permeate recirculation 10 percent and concentrate 0 give 68 /
                                // (85 + 6.8) ≈ 0.741. With no recirculation it is exactly 0.8.
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    rp2 = pp2 * (1 - (_project.passList[1].RecirculationInfo.Concentrate / 100)) / (feed2 + pp2 * (_project.passList[1].RecirculationInfo.Permeate / 100 - _project.passList[1].RecirculationInfo.Concentrate / 100));
                                else
                                    rp2 = pp2 / (feed2 + pp2 * _project.passList[1].RecirculationInfo.Permeate / 100);
                            }
                            else
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    rp2 = pp2 / (feed2 + _project.passList[1].RecirculationInfo.Concentrate + pp2 * _project.passList[1].RecirculationInfo.Permeate / 100);
                                else
                                    rp2 = pp2 / (feed2 + pp2 * _project.passList[1].RecirculationInfo.Permeate / 100);
                            }
                        }
                        else
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    rp2 = pp2 * (1 - (_project.passList[1].RecirculationInfo.Concentrate / 100)) / (feed2 + _project.passList[1].RecirculationInfo.Permeate - pp2 * (_project.passList[1].RecirculationInfo.Concentrate / 100));
                                else
                                    rp2 = pp2 / (feed2 + _project.passList[1].RecirculationInfo.Permeate);
                            }
                            else
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    rp2 = pp2 / (feed2 + _project.passList[1].RecirculationInfo.Concentrate + _project.passList[1].RecirculationInfo.Permeate);
                                else
                                    rp2 = pp2 / (feed2 + _project.passList[1].RecirculationInfo.Permeate);
                            }
                        }
                        // The formulas above yield a fraction, and it is stored as a percent to
                        // match passList recoveries.
                        rp2 = rp2 * 100;
                    }

                    // Permeate from given recovery: the stored pass-2 recovery replaces any rp2
                    // computed from permeate. Example: feed2 85 and rp2 80 with no recirculation
                    // give pp2 = 68. With 10 percent permeate recirculation it is 68 / 0.92 ≈
                    // 73.9.
                    if (_project.DesignCondition.useRecovery2 == true)
                    {
                        rp2 = _project.passList[1].Recovery;

                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.Percent)
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    pp2 = feed2 * (rp2 / 100) / (1 - (rp2 / 100) * (_project.passList[1].RecirculationInfo.Permeate / 100) - (1 - rp2 / 100) * (_project.passList[1].RecirculationInfo.Concentrate / 100));
                                else
                                    pp2 = feed2 * (rp2 / 100) / (1 - (rp2 / 100) * (_project.passList[1].RecirculationInfo.Permeate / 100));
                            }
                            else
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    pp2 = (feed2 + _project.passList[1].RecirculationInfo.Concentrate) * (rp2 / 100) / (1 - (rp2 / 100) * _project.passList[1].RecirculationInfo.Permeate / 100);
                                else
                                    pp2 = feed2 * (rp2 / 100) / (1 - (rp2 / 100) * (_project.passList[1].RecirculationInfo.Permeate / 100));
                            }
                        }
                        else
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    pp2 = (feed2 + _project.passList[1].RecirculationInfo.Permeate) * (rp2 / 100) / (1 - (1 - rp2 / 100) * (_project.passList[1].RecirculationInfo.Concentrate / 100));
                                else
                                    pp2 = (feed2 + _project.passList[1].RecirculationInfo.Permeate) * (rp2 / 100);
                            }
                            else
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    pp2 = (feed2 + _project.passList[1].RecirculationInfo.Concentrate + _project.passList[1].RecirculationInfo.Permeate) * (rp2 / 100);
                                else
                                    pp2 = (feed2 + _project.passList[1].RecirculationInfo.Permeate) * (rp2 / 100);
                            }
                        }
                    }

                    // Recovery from given concentrate, which overwrites any earlier rp2. Example:
                    // feed2 85 and cp2 17 with no recirculation give (85 - 17) / 85 = 0.8, stored
                    // as 80.
                    if (_project.DesignCondition.useConcentrate2 == true)
                    {
                        cp2 = _project.passList[1].ConcentrateFlow;

                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.Percent)
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    rp2 = ((feed2 - cp2 * (1 - (_project.passList[1].RecirculationInfo.Concentrate / 100))) / (feed2 - cp2 * (_project.passList[1].RecirculationInfo.Permeate / 100 - _project.passList[1].RecirculationInfo.Concentrate / 100)));
                                else
                                    rp2 = ((feed2 - cp2) / (feed2 - cp2 * _project.passList[1].RecirculationInfo.Permeate / 100));
                            }
                            else
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    rp2 = ((feed2 - cp2 + _project.passList[1].RecirculationInfo.Concentrate) / (feed2 - cp2 * (_project.passList[1].RecirculationInfo.Permeate) / 100 + _project.passList[1].RecirculationInfo.Concentrate));
                                else
                                    rp2 = ((feed2 - cp2) / (feed2 - cp2 * (_project.passList[1].RecirculationInfo.Permeate) / 100));
                            }
                        }
                        else
                        {
                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    rp2 = ((feed2 - cp2 * (1 - (_project.passList[1].RecirculationInfo.Concentrate / 100)) + _project.passList[1].RecirculationInfo.Permeate) / (feed2 + cp2 * (_project.passList[1].RecirculationInfo.Concentrate / 100) + _project.passList[1].RecirculationInfo.Permeate));
                                else
                                    rp2 = ((feed2 - cp2 + _project.passList[1].RecirculationInfo.Permeate) / (feed2 + _project.passList[1].RecirculationInfo.Permeate));
                            }
                            else
                            {
                                if (_project.passList[1].RecirculationInfo.targetPassNumber == 2)
                                    rp2 = (1 - cp2 / (feed2 + _project.passList[1].RecirculationInfo.Concentrate + _project.passList[1].RecirculationInfo.Permeate));
                                else
                                    rp2 = (1 - cp2 / (feed2 + _project.passList[1].RecirculationInfo.Permeate));
                            }
                        }

                        rp2 = rp2 * 100;
                    }
                    // fp2 always enters as 0 here, and the pass-2 values after the call feed the
                    // split, the pass-3 feed and the system stage.
                    Q_Functions.Flowrate(ref pp2, ref rp2, ref fp2, ref cp2);

                    // The pass-2 split follows the same Simple-then-Partial order as pass 1, with
                    // Partial winning. A percent split here is taken of pp2 as returned by
                    // Flowrate.
                    _split_gpd_pass2 = 0;
                    if (_project.passList[1].PermeateSplitInfo.Simple > 0 && _project.passList[1].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                    {
                        _split_gpd_pass2 = pp2 * _project.passList[1].PermeateSplitInfo.Simple / 100;
                    }
                    if (_project.passList[1].PermeateSplitInfo.Simple > 0 && _project.passList[1].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
                    {
                        _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Simple;
                    }
                    if (_project.passList[1].PermeateSplitInfo.Partial > 0 && _project.passList[1].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                    {
                        _split_gpd_pass2 = pp2 * _project.passList[1].PermeateSplitInfo.Partial / 100;
                    }
                    if (_project.passList[1].PermeateSplitInfo.Partial > 0 && _project.passList[1].PermeateSplitInfo.PartialValueType != ValueType.Percent)
                    {
                        _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Partial;
                    }
                    // Pass-3 feed is pass-2 permeate minus its split.
                    _project.passList[2].FeedFlow = pp2 - _split_gpd_pass2;
                }
                else
                {
                    // With pass 2 off, its permeate, concentrate and recovery are cleared. pp2 is
                    // still 0 here, so a percent split comes to 0, and only an absolute split sets
                    // _split_gpd_pass2.
                    _project.passList[1].PermeateFlow = 0;
                    _project.passList[1].ConcentrateFlow = 0;
                    _project.passList[1].Recovery = 0;

                    _split_gpd_pass2 = 0;
                    if (_project.passList[1].PermeateSplitInfo.Simple > 0 && _project.passList[1].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                    {
                        _split_gpd_pass2 = pp2 * _project.passList[1].PermeateSplitInfo.Simple / 100;
                    }
                    if (_project.passList[1].PermeateSplitInfo.Simple > 0 && _project.passList[1].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
                    {
                        _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Simple;
                    }
                    if (_project.passList[1].PermeateSplitInfo.Partial > 0 && _project.passList[1].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                    {
                        _split_gpd_pass2 = pp2 * _project.passList[1].PermeateSplitInfo.Partial / 100;
                    }
                    if (_project.passList[1].PermeateSplitInfo.Partial > 0 && _project.passList[1].PermeateSplitInfo.PartialValueType != ValueType.Percent)
                    {
                        _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Partial;
                    }
                    _project.passList[2].FeedFlow = pp2 - _split_gpd_pass2;
                }
                // Final pass-2 feed, replacing both earlier assignments. When pass 2 is off, fp2
                // is still 0, so the stored feed is 0.
                _project.passList[1].FeedFlow = fp2;

                double fp3 = 0, pp3 = 0, rp3 = 0, cp3 = 0;
                // System totals fp3, pp3, rp3 and cp3 start at 0. Every path below either fills
                // them or leaves them at 0, and they are then written into SystemVariables.
                if (_project.DesignCondition.useFixedSystemCalculations == false)
                {
                    // Without fixed system calculations, stored system values are kept whole only
                    // when all four are positive. If any one is zero or negative, all four are
                    // rebuilt from the pass flows.
                    if (_project.SystemVariables.SysPermeateFlow > 0 && _project.SystemVariables.SysRecovery > 0 && _project.SystemVariables.SysConcentrateFlow > 0 && _project.SystemVariables.SysFeedFlow > 0)
                    {
                        fp3 = _project.SystemVariables.SysFeedFlow;
                        pp3 = _project.SystemVariables.SysPermeateFlow;
                        rp3 = _project.SystemVariables.SysRecovery;
                        cp3 = _project.SystemVariables.SysConcentrateFlow;
                    }
                    else
                    {
                        // pp1ex is the pass-1 split flow, worked out the same way as
                        // _split_gpd_pass1. cp1e and pp2e are the pass-1 concentrate and permeate
                        // recirculation flows. cp2ex and cp2e are the pass-2 concentrate
                        // recirculation to pass 1 and the pass-2 permeate recirculation.
                        double fsys = 0, pp1ex = 0, cp1e = 0, pp2e = 0, cp2ex = 0, cp2e = 0;

                        if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType == ValueType.Percent)
                        {
                            pp1ex = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Simple / 100;
                        }
                        if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != ValueType.Percent)
                        {
                            pp1ex = _project.passList[0].PermeateSplitInfo.Simple;
                        }
                        if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType == ValueType.Percent)
                        {
                            pp1ex = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Partial / 100;
                        }
                        if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != ValueType.Percent)
                        {
                            pp1ex = _project.passList[0].PermeateSplitInfo.Partial;
                        }

                        // Recirculation counts only while UseRecirculation is set on the pass.
                        // Percent values are taken of cp or pp, and absolute values are used as
                        // flows.
                        if (_project.passList[1].usePass == false)
                        {
                            if (_project.passList[0].RecirculationInfo.UseRecirculation)
                            {
                                if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                    {
                                        cp1e = cp * _project.passList[0].RecirculationInfo.Concentrate / 100;
                                    }
                                    else
                                    {
                                        cp1e = _project.passList[0].RecirculationInfo.Concentrate;
                                    }
                                }

                                if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                    {
                                        pp2e = pp * _project.passList[0].RecirculationInfo.Permeate / 100;
                                    }
                                    else
                                    {
                                        pp2e = _project.passList[0].RecirculationInfo.Permeate;
                                    }
                                }
                            }

                            // Fresh system feed is pass-1 feed without its recirculated streams.
                            // Example: fp 120, cp 20 with 25 percent returned (5), and pp 100 with
                            // 5 percent returned (5), give fsys = 110.
                            fsys = fp - cp1e - pp2e;
                        }
                        else
                        {
                            if (_project.passList[0].RecirculationInfo.UseRecirculation)
                            {
                                if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                    {
                                        cp1e = cp * _project.passList[0].RecirculationInfo.Concentrate / 100;
                                    }
                                    else
                                    {
                                        cp1e = _project.passList[0].RecirculationInfo.Concentrate;
                                    }
                                }

                                if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                    {
                                        pp2e = pp * _project.passList[0].RecirculationInfo.Permeate / 100;
                                    }
                                    else
                                    {
                                        pp2e = _project.passList[0].RecirculationInfo.Permeate;
                                    }
                                }
                            }

                            // Only pass-2 concentrate that targets pass 1 re-enters pass-1 feed,
                            // so only that part is subtracted from fsys.
                            if (_project.passList[1].RecirculationInfo.UseRecirculation)
                            {
                                if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.targetPassNumber == 1)
                                    {
                                        if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                        {
                                            cp2ex = cp2 * _project.passList[1].RecirculationInfo.Concentrate / 100;
                                        }
                                        else
                                        {
                                            cp2ex = _project.passList[1].RecirculationInfo.Concentrate;
                                        }
                                    }
                                }
                            }


                            // cp2e is the pass-2 permeate recirculation, taken of pp2. It is not
                            // subtracted from fsys; it is handed to SystemFlowRate instead.
                            if (_project.passList[1].RecirculationInfo.UseRecirculation)
                            {
                                if (_project.passList[1].RecirculationInfo.Permeate > 0)
                                {
                                    if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                    {
                                        cp2e = pp2 * _project.passList[1].RecirculationInfo.Permeate / 100;
                                    }
                                    else
                                    {
                                        cp2e = _project.passList[1].RecirculationInfo.Permeate;
                                    }
                                }
                            }

                            fsys = fp - cp1e - pp2e - cp2ex;
                        }
                        // The by-ref outputs come in the order feed, permeate, concentrate,
                        // recovery, which differs from the argument order of Flowrate. pp1ex, pp2e
                        // and cp2e are passed separately, while cp1e and cp2ex reach the call only
                        // through fsys.
                        Q_Functions.SystemFlowRate(
                            _project.passList[1].usePass, _project.passList[0].PermeateSplitInfo.useBypass, fsys, _project.RawWaterBlending,
                            pp, pp2, pp1ex, pp2e, cp2e, ref fp3, ref pp3, ref cp3, ref rp3);
                    }
                }
                else
                {
                    // With fixed system calculations, only the two fixed-permeate cases set
                    // totals. If useFixedSysPermeate is off, fp3, pp3, rp3 and cp3 stay 0 and are
                    // written back as 0.
                    if (_project.DesignCondition.useFixedSysPermeate == true && _project.DesignCondition.useFixedSysRecovery == false)
                    {
                        double fsys = 0;
                        double cp2ex = 0;
                        // keepStored marks the paths that take the four stored system values as
                        // they are and skip the recomputation below.
                        bool keepStored = false;

                        if (_project.passList[1].usePass == false)
                        {
                            if (nUseRec == 1)
                            {
                                double cp1e = 0;
                                double pp2e = 0;

                                if (_project.passList[0].RecirculationInfo.UseRecirculation)
                                {
                                    if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                        {
                                            // As in the pass-1 solving, a percent of exactly 100,
                                            // or the near-one literal, is scaled as 0.999 of the
                                            // flow. Here the cap is applied to the flow, not to a
                                            // fraction.
                                            if (_project.passList[0].RecirculationInfo.Concentrate / 100 == 1)
                                            {
                                                cp1e = cp * 0.999;
                                            }
                                            else if (_project.passList[0].RecirculationInfo.Concentrate / 100 == 0.99999999999999)
                                            {
                                                cp1e = cp * 0.999;
                                            }
                                            else
                                            {
                                                cp1e = cp * _project.passList[0].RecirculationInfo.Concentrate / 100;
                                            }
                                        }
                                        else
                                        {
                                            cp1e = _project.passList[0].RecirculationInfo.Concentrate;
                                        }
                                    }

                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                        {
                                            if (_project.passList[0].RecirculationInfo.Permeate / 100 == 1)
                                            {
                                                pp2e = pp * 0.999;
                                            }
                                            else if (_project.passList[0].RecirculationInfo.Permeate / 100 == 0.99999999999999)
                                            {
                                                pp2e = pp * 0.999;
                                            }
                                            else
                                            {
                                                pp2e = pp * _project.passList[0].RecirculationInfo.Permeate / 100;
                                            }
                                        }
                                        else
                                        {
                                            pp2e = _project.passList[0].RecirculationInfo.Permeate;
                                        }
                                    }
                                }

                                // Fresh system feed is pass-1 feed without recirculated pass-1
                                // concentrate and permeate.
                                fsys = fp - cp1e - pp2e;
                            }
                            else
                            {
                                // Without a single fixed recovery, the stored system values are
                                // kept. fsys stays 0, and the lines after this block skip the
                                // recomputation of the totals.
                                keepStored = true;
                                fp3 = _project.SystemVariables.SysFeedFlow;
                                pp3 = _project.SystemVariables.SysPermeateFlow;
                                rp3 = _project.SystemVariables.SysRecovery;
                                cp3 = _project.SystemVariables.SysConcentrateFlow;
                            }
                        }
                        else
                        {
                            // With pass 2 on, two counting recoveries are needed. The pass-2
                            // concentrate that targets pass 1 is subtracted as well, using cp2
                            // from the pass-2 stage.
                            if (nUseRec == 2)
                            {
                                double cp1e = 0;
                                double pp2e = 0;
                                double cp2e = 0;

                                if (_project.passList[0].RecirculationInfo.UseRecirculation)
                                {
                                    if (_project.passList[0].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                        {
                                            if (_project.passList[0].RecirculationInfo.Concentrate / 100 == 1)
                                            {
                                                cp1e = cp * 0.999;
                                            }
                                            else if (_project.passList[0].RecirculationInfo.Concentrate / 100 == 0.99999999999999)
                                            {
                                                cp1e = cp * 0.999;
                                            }
                                            else
                                            {
                                                cp1e = cp * _project.passList[0].RecirculationInfo.Concentrate / 100;
                                            }
                                        }
                                        else
                                        {
                                            cp1e = _project.passList[0].RecirculationInfo.Concentrate;
                                        }
                                    }

                                    if (_project.passList[0].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[0].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                        {
                                            if (_project.passList[0].RecirculationInfo.Permeate / 100 == 1)
                                            {
                                                pp2e = pp * 0.999;
                                            }
                                            else if (_project.passList[0].RecirculationInfo.Permeate / 100 == 0.99999999999999)
                                            {
                                                pp2e = pp * 0.999;
                                            }
                                            else
                                            {
                                                pp2e = pp * _project.passList[0].RecirculationInfo.Permeate / 100;
                                            }
                                        }
                                        else
                                        {
                                            pp2e = _project.passList[0].RecirculationInfo.Permeate;
                                        }
                                    }
                                }

                                if (_project.passList[1].RecirculationInfo.UseRecirculation)
                                {
                                    if (_project.passList[1].RecirculationInfo.Concentrate > 0)
                                    {
                                        if (_project.passList[1].RecirculationInfo.targetPassNumber == 1)
                                        {
                                            if (_project.passList[1].RecirculationInfo.ConcentrateValueType == ValueType.Percent)
                                            {
                                                if (_project.passList[1].RecirculationInfo.Concentrate / 100 == 1)
                                                {
                                                    cp2ex = cp2 * 0.999;
                                                }
                                                else if (_project.passList[1].RecirculationInfo.Concentrate / 100 == 0.99999999999999)
                                                {
                                                    cp2ex = cp2 * 0.999;
                                                }
                                                else
                                                {
                                                    cp2ex = cp2 * _project.passList[1].RecirculationInfo.Concentrate / 100;
                                                }
                                            }
                                            else
                                            {
                                                cp2ex = _project.passList[1].RecirculationInfo.Concentrate;
                                            }
                                        }
                                    }
                                }

                                if (_project.passList[1].RecirculationInfo.UseRecirculation)
                                {
                                    if (_project.passList[1].RecirculationInfo.Permeate > 0)
                                    {
                                        if (_project.passList[1].RecirculationInfo.PermeateValueType == ValueType.Percent)
                                        {
                                            if (_project.passList[1].RecirculationInfo.Permeate / 100 == 1)
                                            {
                                                cp2e = pp2 * 0.999;
                                            }
                                            else if (_project.passList[1].RecirculationInfo.Permeate / 100 == 0.99999999999999)
                                            {
                                                cp2e = pp2 * 0.999;
                                            }
                                            else
                                            {
                                                cp2e = pp2 * _project.passList[1].RecirculationInfo.Permeate / 100;
                                            }
                                        }
                                        else
                                        {
                                            cp2e = _project.passList[1].RecirculationInfo.Permeate;
                                        }
                                    }
                                }

                                // cp2e is computed in this branch but not used in fsys. Only
                                // pass-1 recirculation and pass-2 concentrate returned to pass 1
                                // are subtracted.
                                fsys = fp - cp1e - pp2e - cp2ex;
                            }
                            else
                            {
                                // With pass 2 on and any recovery count other than 2, the stored
                                // system values are reused, mirroring the pass-2-off branch.
                                keepStored = true;
                                fp3 = _project.SystemVariables.SysFeedFlow;
                                pp3 = _project.SystemVariables.SysPermeateFlow;
                                rp3 = _project.SystemVariables.SysRecovery;
                                cp3 = _project.SystemVariables.SysConcentrateFlow;
                            }
                        }

                        // System permeate stays fixed. Feed is the fresh feed plus raw-water
                        // blending, and recovery and concentrate follow from them. Example: fsys
                        // 110 and blending 10 give fp3 = 120. With pp3 90 this gives rp3 = 75 and
                        // cp3 = 30.
                        if (keepStored == false)
                        {
                            pp3 = _project.SystemVariables.SysPermeateFlow;

                            fp3 = fsys + _project.RawWaterBlending;
                            if (fp3 > 0)
                            {
                                rp3 = pp3 / fp3 * 100;
                                cp3 = fp3 - pp3;

                                // A recovery of 100 percent or more, and a feed of 0 or below,
                                // both clear recovery and concentrate. Feed and permeate are kept.
                                if (rp3 >= 100)
                                {
                                    rp3 = 0;
                                    cp3 = 0;
                                }
                            }
                            else
                            {
                                rp3 = 0;
                                cp3 = 0;
                            }
                        }
                    }
                    else if (_project.DesignCondition.useFixedSysPermeate == true && _project.DesignCondition.useFixedSysRecovery == true)
                    {
                        // Both system values fixed: feed and concentrate follow directly. Example:
                        // 80 at 80 percent gives fp3 = 100 and cp3 = 20. A recovery of 0 makes fp3
                        // and cp3 infinite, and the guards below turn them into 0.
                        pp3 = _project.SystemVariables.SysPermeateFlow;
                        rp3 = _project.SystemVariables.SysRecovery;
                        fp3 = pp3 / (rp3 / 100);
                        cp3 = fp3 - pp3;
                    }
                }

                // Only rp3 is checked for NaN. rp3, fp3 and cp3 are checked for infinity, and pp3
                // is written as computed.
                if (double.IsNaN(rp3))
                {
                    rp3 = 0;
                }
                if (double.IsInfinity(rp3))
                {
                    rp3 = 0;
                }

                if (double.IsInfinity(fp3))
                {
                    fp3 = 0;
                }

                if (double.IsInfinity(cp3))
                {
                    cp3 = 0;
                }

                // The totals are written only here, after every guard, so nothing above reads a
                // half-updated SystemVariables.
                _project.SystemVariables.SysRecovery = rp3;
                _project.SystemVariables.SysPermeateFlow = pp3;
                _project.SystemVariables.SysFeedFlow = fp3;
                _project.SystemVariables.SysConcentrateFlow = cp3;
                // Both flags are lowered only on this normal path. If an exception is thrown, the
                // catch shows a message and returns, and _isWriting stays true.
                _isUpdatingNow = false;
                this._isWriting = false;
            }
            catch (System.Exception ex)
            {
                // The message is the exception text followed by "/step:" and the step label. The
                // method then returns without writing the system totals.
                MessageBox.Show(ex.Message + "/step:" + step);
            }
        }
    }
}
