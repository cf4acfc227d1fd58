/*
 * Handles the system recovery checkbox, the system permeate flow box and hover tracking for two
 * system checkboxes on the left parameter box, writing the choices into the project's design
 * condition flags and system variables. Recovery and permeate interact: with recovery off,
 * fixed-system mode stays on only while the permeate checkbox is checked. Recovery can be fixed
 * only when checkRecircSplitUnit returns true, and fixing it disables the pass 1 and pass 2 feed
 * inputs. Each completed change resets the total energy to 0 and asks the parent to refresh every
 * project box control.
 */
using System;
using System.Windows.Forms;
using QPlusLib;
using DevExpress.XtraEditors;

namespace QPlus
{
    /// <summary>
    /// Design Condition - 좌측 파라미터 박스 UserControl
    /// </summary>
    public partial class ucDesignConditionLeftbox : UserControl
    {
        private void chkSysRecovery_CheckedChanged(object sender, EventArgs e)
        {
            // No flag or value is touched while _isWriting is true, and neither the energy reset
            // nor the parent refresh runs.
            if (_isWriting) return;
            if (!this.chkSysRecovery.Checked)
            {
                // With recovery unchecked, the permeate checkbox decides whether fixed-system mode
                // and fixed permeate stay on, and the permeate box is enabled to match.
                if (!this.chkSysPermeate.Checked)
                {
                    this._project.DesignCondition.useFixedSystemCalculations = false;
                    this.txt_Sys_Permeate_1.Enabled = false;
                    this._project.DesignCondition.useFixedSysPermeate = false;
                }
                else
                {
                    this._project.DesignCondition.useFixedSystemCalculations = true;
                    this.txt_Sys_Permeate_1.Enabled = true;
                    this._project.DesignCondition.useFixedSysPermeate = true;
                }
                // Both unchecked branches disable the recovery box, clear the fixed recovery flag
                // and enable the pass feeds again.
                this.txt_Sys_Rec_1.Enabled = false;
                this._project.DesignCondition.useFixedSysRecovery = false;
                EnablePass1Pass2Feed();
            }
            else
            {
                // Fixed recovery is accepted only when checkRecircSplitUnit returns true; the
                // box's current value becomes the system recovery.
                if (checkRecircSplitUnit())
                {
                    // An empty or non-numeric box reads as 0, as in the Leave handlers.
                    this._project.SystemVariables.SysRecovery = Q_Conversion.doubleParse(this.txt_Sys_Rec_1.EditValue.ToString());
                    this._project.DesignCondition.useFixedSystemCalculations = true;
                    this.txt_Sys_Rec_1.Enabled = true;
                    this._project.DesignCondition.useFixedSysRecovery = true;
                    DisablePass1Pass2Feed();
                }
                else
                {
                    // When the check fails, permeate is unchecked and its current box value is
                    // saved, converted from nowUnit.Flow by flowChangeForSave, and all three fixed
                    // flags end up false.
                    this.chkSysPermeate.Checked = false;
                    this._project.SystemVariables.SysPermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(this.txt_Sys_Permeate_1.EditValue.ToString()), this._project.nowUnit.Flow);
                    this.txt_Sys_Permeate_1.Enabled = false;
                    this._project.DesignCondition.useFixedSysPermeate = false;
                    this._project.DesignCondition.useFixedSystemCalculations = false;
                    this.txt_Sys_Rec_1.Enabled = false;
                    this._project.DesignCondition.useFixedSysRecovery = false;
                    EnablePass1Pass2Feed();
                }
            }
            // Any recovery change reaches these two steps, so earlier energy results are cleared
            // before the refresh.
            this._project.energyEfficiency.TotalEnergy_kwh = 0.0;
            this._parent.updateProjectBoxAllControls();
        }

        private void chkSysRecovery_MouseHover(object sender, EventArgs e)
        {
            // Set while the pointer rests on the recovery checkbox and cleared by its MouseLeave
            // handler.
            this._chkSysRec1_hover = true;
        }

        private void chkSysRecovery_MouseLeave(object sender, EventArgs e)
        {
            this._chkSysRec1_hover = false;
        }

        private void chkSysPermeate_MouseHover(object sender, EventArgs e)
        {
            this._chkSysPer1_hover = true;
        }

        private void chkSysPermeate_MouseLeave(object sender, EventArgs e)
        {
            this._chkSysPer1_hover = false;
        }

        private void txt_Sys_Permeate_1_Leave(object sender, EventArgs e)
        {
            // A disabled permeate box leaves all values and flags as they are.
            if (!this.txt_Sys_Permeate_1.Enabled) return;
            // Zero, a negative flow or an empty box means permeate is not fixed. The flow is
            // stored as 0 and both fixed flags are cleared.
            if (Q_Conversion.doubleParse(this.txt_Sys_Permeate_1.EditValue.ToString()) > 0.0)
            {
                // The typed flow is converted from the current flow unit before saving, and
                // fixed-system mode and fixed permeate are both switched on.
                this._project.SystemVariables.SysPermeateFlow = Q_Conversion.flowChangeForSave(double.Parse(this.txt_Sys_Permeate_1.EditValue.ToString()), this._project.nowUnit.Flow);
                this._project.DesignCondition.useFixedSystemCalculations = true;
                this._project.DesignCondition.useFixedSysPermeate = true;
                this._project.energyEfficiency.TotalEnergy_kwh = 0.0;
                this._parent.updateProjectBoxAllControls();
            }
            else
            {
                this._project.SystemVariables.SysPermeateFlow = 0.0;
                this._project.DesignCondition.useFixedSystemCalculations = false;
                this._project.DesignCondition.useFixedSysPermeate = false;
                this._project.energyEfficiency.TotalEnergy_kwh = 0.0;
                this._parent.updateProjectBoxAllControls();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only on an explicit dispose, then
            // the base class finishes.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
