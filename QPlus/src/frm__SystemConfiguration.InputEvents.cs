/*
 * These handlers copy values edited on the system configuration form into the shared `_project`
 * model, then reset `_project.energyEfficiency.TotalEnergy_kwh` to 0 and call
 * `_parent.updateProjectBoxAllControls()`. Flow and recovery targets for `passList[0]` and
 * `passList[2]` are set by checkbox CheckedChanged handlers, which do nothing while `_isWriting`
 * is true. The `passList[2]` text boxes also commit on Leave, unless the mouse is resting on the
 * matching checkbox, as tracked by the hover flags that the mouse handlers set and clear. Flows
 * are converted from `_project.nowUnit.Flow` with `Q_Conversion.flowChangeForSave` before storing,
 * while recovery and the pump and energy recovery settings are stored exactly as parsed.
 */
using System;
using System.Windows.Forms;
using QPlusLib;
using System.IO.Ports;
using GemBox;
using DevExpress.XtraSpreadsheet;

namespace QPlus
{
    public partial class frm__SystemConfiguration : Form
    {
        #region >>>>>>>>>>>>>>>>>>>>>>>>>>>> Control Events <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        /// <summary>
        /// Commits the `passList[2]` permeate flow when focus leaves the box. A positive value is
        /// converted and stored, and `usePermeate3` is set. Zero or a negative value, such as -5,
        /// stores 0 and clears `usePermeate3`. `double.Parse` throws on an empty or non-numeric
        /// entry.
        /// </summary>
        private void txt_Permeate_3_Leave(object sender, EventArgs e)
        {
            // `_chkPer3_hover` is true while the mouse rests on `chkPermeate3`. When focus leaves
            // because that checkbox is being clicked, this handler writes nothing, and
            // `chkPermeate3_CheckedChanged` alone sets the stored flow and flag.
            if (_chkPer3_hover)
                return;

            if (double.Parse(this.txt_Permeate_3.EditValue.ToString()) > 0)
            {
                // `EditValue` is in the display unit held in `_project.nowUnit.Flow`;
                // `flowChangeForSave` turns it into the value kept in the project.
                _project.passList[2].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(this.txt_Permeate_3.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.usePermeate3 = true;

                // Every handler here resets `TotalEnergy_kwh` before refreshing the parent. Keep
                // that order so the refresh reads the reset value rather than the one computed
                // from the previous inputs.
                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[2].PermeateFlow = 0;
                _project.DesignCondition.usePermeate3 = false;

                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }

        }
        /// <summary>
        /// Same pattern as the permeate handler, for the `passList[2]` concentrate flow and
        /// `useConcentrate3`, guarded by `_chkConc3_hover` for `chkconcentrate3`.
        /// </summary>
        private void txt_Conc_3_Leave(object sender, EventArgs e)
        {
            if (_chkConc3_hover)
                return;

            if (double.Parse(this.txt_Conc_3.EditValue.ToString()) > 0)
            {
                _project.passList[2].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(this.txt_Conc_3.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.useConcentrate3 = true;

                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[2].ConcentrateFlow = 0;
                _project.DesignCondition.useConcentrate3 = false;

                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }

        }
        /// <summary>
        /// Same pattern for `passList[2]` recovery, guarded by `_chkRec3_hover`. Unlike the flows,
        /// recovery is stored as typed with no unit conversion, so 45 stores 45.
        /// </summary>
        private void txt_Rec_3_Leave(object sender, EventArgs e)
        {
            if (_chkRec3_hover)
                return;

            if (double.Parse(this.txt_Rec_3.EditValue.ToString()) > 0)
            {
                _project.passList[2].Recovery = double.Parse(this.txt_Rec_3.EditValue.ToString());
                _project.DesignCondition.useRecovery3 = true;


                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            else
            {
                _project.passList[2].Recovery = 0;
                _project.DesignCondition.useRecovery3 = false;


                _project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }

        }

        /// <summary>
        /// Toggles whether the `passList[0]` feed flow is used. It returns at once while
        /// `_isWriting` is true, so changes to `Checked` made while that flag is set write nothing
        /// into the project.
        /// </summary>
        private void chkFeed_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting)
                return;

            // Unchecking zeroes `FeedFlow` and clears `useFeed`. Checking reads `txt_Feed_1` with
            // no sign test, unlike the Leave handlers, so a checked box with 0 in the text stores
            // 0 while `useFeed` stays true.
            if (chkFeed.Checked == false)
            {
                _project.passList[0].FeedFlow = 0;
                _project.DesignCondition.useFeed = false;
            }
            else
            {
                _project.passList[0].FeedFlow = Q_Conversion.flowChangeForSave(double.Parse(this.txt_Feed_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.useFeed = true;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }
        /// <summary>
        /// Same check/uncheck pattern for the `passList[0]` permeate flow and `usePermeate`,
        /// reading `txt_Permeate_1` through the unit conversion when checked.
        /// </summary>
        private void chkPermeate_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting)
                return;

            if (chkPermeate.Checked == false)
            {
                _project.passList[0].PermeateFlow = 0;
                _project.DesignCondition.usePermeate = false;
            }
            else
            {
                _project.passList[0].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(this.txt_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.usePermeate = true;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }
        /// <summary>
        /// Same pattern for the `passList[0]` concentrate flow and `useConcentrate`, reading
        /// `txt_Conc_1`.
        /// </summary>
        private void chkConcentrate_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting)
                return;

            if (chkConcentrate.Checked == false)
            {
                _project.passList[0].ConcentrateFlow = 0;
                _project.DesignCondition.useConcentrate = false;
            }
            else
            {
                _project.passList[0].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(this.txt_Conc_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.useConcentrate = true;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }
        /// <summary>
        /// Same pattern for the `passList[0]` recovery and `useRecovery`. The `txt_Rec_1` value is
        /// stored without unit conversion.
        /// </summary>
        private void chkRecovery_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting)
                return;

            if (chkRecovery.Checked == false)
            {
                _project.passList[0].Recovery = 0;
                _project.DesignCondition.useRecovery = false;
            }
            else
            {
                _project.passList[0].Recovery = double.Parse(this.txt_Rec_1.EditValue.ToString());
                _project.DesignCondition.useRecovery = true;
            }

            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }
        /// <summary>
        /// Check/uncheck counterpart of `txt_Permeate_3_Leave`. It always writes whatever
        /// `txt_Permeate_3` holds when checked, so checking with 0 gives `PermeateFlow` 0 but
        /// `usePermeate3` true, a state the Leave handler never produces.
        /// </summary>
        private void chkPermeate3_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting)
                return;

            if (chkPermeate3.Checked == false)
            {
                _project.passList[2].PermeateFlow = 0;
                _project.DesignCondition.usePermeate3 = false;
            }
            else
            {
                _project.passList[2].PermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(this.txt_Permeate_3.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.usePermeate3 = true;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }
        /// <summary>
        /// Check/uncheck counterpart of `txt_Conc_3_Leave` for `passList[2]` `ConcentrateFlow` and
        /// `useConcentrate3`.
        /// </summary>
        private void chkconcentrate3_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting)
                return;

            if (chkconcentrate3.Checked == false)
            {
                _project.passList[2].ConcentrateFlow = 0;
                _project.DesignCondition.useConcentrate3 = false;
            }
            else
            {
                _project.passList[2].ConcentrateFlow = Q_Conversion.flowChangeForSave(double.Parse(this.txt_Conc_3.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.useConcentrate3 = true;
            }
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }
        /// <summary>
        /// Check/uncheck counterpart of `txt_Rec_3_Leave`, storing `passList[2]` recovery
        /// unconverted.
        /// </summary>
        private void chkRecovery3_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting)
                return;

            if (chkRecovery3.Checked == false)
            {
                _project.passList[2].Recovery = 0;
                _project.DesignCondition.useRecovery3 = false;
            }
            else
            {
                _project.passList[2].Recovery = double.Parse(this.txt_Rec_3.EditValue.ToString());
                _project.DesignCondition.useRecovery3 = true;
            }

            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Selecting all text on mouse-up lets the next keystrokes replace the whole value. All
        /// these MouseUp handlers cast `sender` with `as`, so they must only be wired to DevExpress
        /// TextEdit controls, or the cast yields null and `SelectAll` throws.
        /// </summary>
        private void txt_Feed_1_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txt_Permeate_1_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txt_Conc_1_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txt_Rec_1_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txt_Permeate_2_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txt_Conc_2_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txt_Rec_2_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txt_Permeate_3_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txt_Conc_3_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txt_Rec_3_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }

        /// <summary>
        /// Same select-all behaviour for the pump efficiency and energy recovery device inputs
        /// below.
        /// </summary>
        private void txtPumpEfficiency_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }

        private void txtHp_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txtVolumetric_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txtLeakage_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txtExhaust_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }
        private void txtTurbo_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }

        /// <summary>
        /// Stores the parsed pump efficiency on Leave, with no hover guard and no range or sign
        /// check, so any number parsed from the box, including 0 or a negative, is kept as is.
        /// </summary>
        private void txtPumpEfficiency_Leave(object sender, EventArgs e)
        {
            _project.energyEfficiency.PumpEfficiency = double.Parse(this.txtPumpEfficiency.EditValue.ToString());
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Stores the isobaric high-pressure differential into `_project.ERD` unconverted. The next
        /// two handlers do the same for the volumetric mixing and leakage fields.
        /// </summary>
        private void txtHp_Leave(object sender, EventArgs e)
        {
            _project.ERD.isobaric_HPDifferential = double.Parse(this.txtHp.EditValue.ToString());
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        private void txtVolumetric_Leave(object sender, EventArgs e)
        {
            _project.ERD.isobaric_VolumetricMixing = double.Parse(this.txtVolumetric.EditValue.ToString());
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        private void txtLeakage_Leave(object sender, EventArgs e)
        {
            _project.ERD.isobaric_Leakage= double.Parse(this.txtLeakage.EditValue.ToString());
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Stores the turbocharger exhaust pressure unconverted, followed by the turbo efficiency
        /// handler in the same form. Each throws from `double.Parse` if the box is empty or
        /// non-numeric.
        /// </summary>
        private void txtExhaust_Leave(object sender, EventArgs e)
        {
            _project.ERD.turboCharger_ExhaustPressure = double.Parse(this.txtExhaust.EditValue.ToString());
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        private void txtTurbo_Leave(object sender, EventArgs e)
        {
            _project.ERD.turboCharger_TurboEfficiency = double.Parse(this.txtTurbo.EditValue.ToString());
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Opens the default-language dialog modally with `_openFromMainFrm` set before showing.
        /// The call blocks until the dialog closes, and its result is not read here.
        /// </summary>
        private void btnLanguage_Click(object sender, EventArgs e)
        {
            frm_selectDefaultLanguage f = new frm_selectDefaultLanguage();
            f._openFromMainFrm = true;
            f.ShowDialog();
        }

        #endregion ------------------------- Control Events -------------------------

        #region >>>>>>>>>>>>>>>>>>>>>>>>>>>> 마우스 이벤트 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<

        /// <summary>
        /// MouseHover fires once the pointer rests on the checkbox, and MouseLeave clears the flag
        /// again. These flags exist so a Leave handler can tell that focus is moving to the
        /// matching checkbox.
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

        /// <summary>
        /// Hover flags for the second group of checkboxes, set and cleared the same way as the
        /// first group.
        /// </summary>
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

        /// <summary>
        /// Hover flags for the third group. `txt_Permeate_3_Leave`, `txt_Conc_3_Leave` and
        /// `txt_Rec_3_Leave` read these flags to skip their write.
        /// </summary>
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
        private void btnMinimize_Move(object sender, EventArgs e)
        {
        }

        #endregion ------------------------- 마우스 이벤트 -------------------------

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // `components` holds designer-created components. These are released only when
            // `disposing` is true, meaning `Dispose` was called directly, not from a finalizer.
            // `base.Dispose` must still run in both cases to release the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
