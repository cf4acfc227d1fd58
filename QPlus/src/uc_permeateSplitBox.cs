/*
 * Edits one pass's permeate split settings. setData loads a CPermeateSplit into the heading check
 * box, the Simple and Partial radios, the value boxes and the unit combos, converting stored flows
 * to the project's display flow unit. Edits to the values, units, radios or bypass box run
 * changeProjectData, which writes the controls back into that same object and converts flows back
 * to the save unit. The handler then clears the project's total energy and asks the parent project
 * box to refresh. setParent or updateProjectInfo must supply the parent before loading, because
 * setData and each handler read the project through it.
 */
using System;
using System.Windows.Forms;
using QPlusLib;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;

namespace QPlus
{
    public partial class uc_permeateSplitBox : UserControl
    {
        /// <summary>
        /// The object loaded by setData; every saving handler writes the control values back into
        /// it through changeProjectData.
        /// </summary>
        private CPermeateSplit _permeateSplitInfo;
        /// <summary>
        /// Gives access to the project's flow unit, pass list, energy figures and refresh. It stays
        /// null until setParent or updateProjectInfo runs.
        /// </summary>
        private ucProjectBox _parent;
        /// <summary>
        /// True while setData fills the controls, so the change events it raises skip
        /// changeProjectData and don't write half-loaded values back. Those handlers still reset
        /// energy and refresh the parent.
        /// </summary>
        private bool _isUpdatingNow = false;

        public uc_permeateSplitBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With true, Simple is forced and the Partial controls are disabled with a zero amount.
        /// With false, only the Partial radio is re-enabled, and the radio handlers decide the
        /// other enable states.
        /// </summary>
        public void setDirect(bool value)
        {
            if (value)
            {
                // Direct면 강제 Simple, Partial 비활성
                radioSimple.Checked = true;
                radioPartial.Enabled = false;
                txtPartial.Enabled = false;
                // Zeroed here as well, because if radioSimple was already checked, setting it
                // raises no change event and its handler won't zero Partial.
                txtPartial.Text = "0";
                cbPartial.Enabled = false;

                txtSimple.Enabled = true;
                cbSimple.Enabled = true;
            }
            else
            {
                radioPartial.Enabled = true;
            }
        }
        /// <summary>
        /// Sets the heading and both label captions in one call; the single-text overloads below
        /// each set one caption.
        /// </summary>
        public void setPermeateSplitBox(string permeatesplit, string simple, string partial)
        {
            L30_permeatesplit.Text = permeatesplit;
            L33_simple.Text = simple;
            L34_partial.Text = partial;
        }
        public void setPermeateSplitBox(string text)
        {
            L30_permeatesplit.Text = text;
        }
        public void setPermeateSplitBoxSimple(string text)
        {
            L33_simple.Text = text;
        }
        public void setPermeateSplitBoxPartial(string text)
        {
            L34_partial.Text = text;
        }
        public void setPermeateSplitBoxUsebypass(string text)
        {
            chkUseBypass.Text = text;
        }
        /// <summary>
        /// Shows or hides all split inputs together. Nothing is written to the project here, so
        /// UsePermeateSplit is saved only when a later edit runs changeProjectData.
        /// </summary>
        private void L30_permeatesplit_CheckedChanged(object sender, EventArgs e)
        {
            if (L30_permeatesplit.Checked)
            {
                L34_partial.Visible = true;
                L33_simple.Visible = true;
                txtPartial.Visible = true;
                txtSimple.Visible = true;
                cbSimple.Visible = true;
                cbPartial.Visible = true;

                radioPartial.Visible = true;
                radioSimple.Visible = true;
                chkUseBypass.Visible = true;

            }
            else
            {
                L34_partial.Visible = false;
                L33_simple.Visible = false;
                txtPartial.Visible = false;
                txtSimple.Visible = false;
                cbSimple.Visible = false;
                cbPartial.Visible = false;

                radioPartial.Visible = false;
                radioSimple.Visible = false;
                chkUseBypass.Visible = false;
            }
        }

        internal void setData(CPermeateSplit permeateSplitInfo)
        {
            _isUpdatingNow = true;
            _permeateSplitInfo = permeateSplitInfo;


            // The lists are rebuilt so that index 0 is "%" and index 1 is the current flow unit
            // for the five handled flow types. For example, GPM gives "%", "gpm". The
            // SelectedIndex values set below rely on this order.
            cbSimple.Properties.Items.Clear();
            cbPartial.Properties.Items.Clear();

            cbSimple.Properties.Items.Add("%");
            cbPartial.Properties.Items.Add("%");
            switch (_parent._Project.nowUnit.Flow)
            {
                case FlowType.GPD:
                    cbSimple.Properties.Items.Add("gpd");
                    cbPartial.Properties.Items.Add("gpd");
                    break;
                case FlowType.GPM:
                    cbSimple.Properties.Items.Add("gpm");
                    cbPartial.Properties.Items.Add("gpm");
                    break;
                case FlowType.m3Day:
                    cbSimple.Properties.Items.Add("m³/d");
                    cbPartial.Properties.Items.Add("m³/d");
                    break;
                case FlowType.m3Hr:
                    cbSimple.Properties.Items.Add("m³/h");
                    cbPartial.Properties.Items.Add("m³/h");
                    break;
                case FlowType.MLD:
                    cbSimple.Properties.Items.Add("mld");
                    cbPartial.Properties.Items.Add("mld");
                    break;
            }
            if (permeateSplitInfo.UsePermeateSplit)
            {
                L30_permeatesplit.Checked = true;
            }
            else
            {
                L30_permeatesplit.Checked = false;
            }

            // Neither branch clears a radio. If both amounts are above zero, Partial ends up
            // checked, since the two radios share RadioGroupIndex 0. If neither is above zero, the
            // previous choice stays.
            if (permeateSplitInfo.Simple > 0)
            {
                radioSimple.Checked = true;
            }

            if(permeateSplitInfo.Partial > 0)
            {
                radioPartial.Checked = true;
            }
            // Flow amounts are converted from the stored unit to the display unit; percentages are
            // shown as stored.
            if (permeateSplitInfo.SimpleValueType != QPlusLib.ValueType.percent)
            {
                txtSimple.EditValue = Q_Conversion.flowChangeForPrint(permeateSplitInfo.Simple, _parent._Project.nowUnit.Flow, false);
                cbSimple.SelectedIndex = 1;
            }
            else
            {
                txtSimple.EditValue = permeateSplitInfo.Simple;
                cbSimple.SelectedIndex = 0;
            }

            if (permeateSplitInfo.PartialValueType != QPlusLib.ValueType.percent)
            {
                txtPartial.EditValue = Q_Conversion.flowChangeForPrint(permeateSplitInfo.Partial, _parent._Project.nowUnit.Flow, false);
                cbPartial.SelectedIndex = 1;
            }
            else
            {
                txtPartial.EditValue = permeateSplitInfo.Partial;
                cbPartial.SelectedIndex = 0;
            }
            _isUpdatingNow = false;
        }

        /// <summary>
        /// Reads the controls into permeateSplitInfo, where ftype is the flow unit the typed
        /// amounts are in. Text that doesn't parse, such as an empty box, is saved as 0. The value
        /// types come from the combo text through StringToValueType.
        /// </summary>
        internal void changeProjectData(ref CPermeateSplit permeateSplitInfo, FlowType ftype)
        {
            if (_isUpdatingNow) return;
            if (L30_permeatesplit.Checked)
            {
                permeateSplitInfo.UsePermeateSplit = true;
                permeateSplitInfo.Simple = double.TryParse(Convert.ToString(txtSimple.EditValue), out double simple) ? simple : 0;
                permeateSplitInfo.Partial = double.TryParse(Convert.ToString(txtPartial.EditValue), out double partial) ? partial : 0;
                permeateSplitInfo.SimpleValueType = Q_Conversion.StringToValueType(cbSimple.Text);
                permeateSplitInfo.PartialValueType = Q_Conversion.StringToValueType(cbPartial.Text);
                // Flow amounts are typed in the display unit and stored in the save unit.
                if (permeateSplitInfo.SimpleValueType != QPlusLib.ValueType.percent) permeateSplitInfo.Simple = Q_Conversion.flowChangeForSave(permeateSplitInfo.Simple, ftype);
                if (permeateSplitInfo.PartialValueType != QPlusLib.ValueType.percent) permeateSplitInfo.Partial = Q_Conversion.flowChangeForSave(permeateSplitInfo.Partial, ftype);

                permeateSplitInfo.useBypass = chkUseBypass.Checked;
            }
            else
            {
                // Only the flag is cleared; the earlier amounts, units and bypass setting stay in
                // the object.
                permeateSplitInfo.UsePermeateSplit = false;
            }
        }

        /// <summary>
        /// Enables the chosen mode's value box and combo, and disables and zeroes the other mode.
        /// It then saves, clears total energy and refreshes the parent.
        /// </summary>
        private void radioSimple_CheckedChanged(object sender, EventArgs e)
        {
            if (radioSimple.Checked)
            {
                txtPartial.Enabled = false;
                // changeProjectData then saves this zero for the inactive mode, so at most one of
                // Simple and Partial stays nonzero.
                txtPartial.Text = "0";
                cbPartial.Enabled = false;

                txtSimple.Enabled = true;
                cbSimple.Enabled = true;
            }
            else
            {
                txtPartial.Enabled = true;
                cbPartial.Enabled = true;

                txtSimple.Enabled = false;
                txtSimple.Text = "0";
                cbSimple.Enabled = false;
            }
            changeProjectData(ref _permeateSplitInfo, _parent._Project.nowUnit.Flow);
            // The stored total energy no longer matches the changed split, so it is cleared before
            // the parent refreshes.
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Changing the unit saves the typed number under the new unit without converting it
        /// between % and flow.
        /// </summary>
        private void cbPartial_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeProjectData(ref _permeateSplitInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// This branches on radioSimple, not radioPartial. Because the two radios share a group,
        /// the result matches radioSimple_CheckedChanged.
        /// </summary>
        private void radioPartial_CheckedChanged(object sender, EventArgs e)
        {
            if (radioSimple.Checked)
            {
                txtPartial.Enabled = false;
                txtPartial.Text = "0";
                cbPartial.Enabled = false;

                txtSimple.Enabled = true;
                cbSimple.Enabled = true;
            }
            else
            {
                txtPartial.Enabled = true;
                cbPartial.Enabled = true;

                txtSimple.Enabled = false;
                txtSimple.Text = "0";
                cbSimple.Enabled = false;
            }
            changeProjectData(ref _permeateSplitInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Bypass is stored only while the split is checked; otherwise changeProjectData leaves
        /// useBypass unchanged.
        /// </summary>
        private void chkUseBypass_CheckedChanged(object sender, EventArgs e)
        {
            changeProjectData(ref _permeateSplitInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Selects the whole value on click, so typing replaces it rather than inserting into it.
        /// </summary>
        private void txtSimple_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as TextEdit)?.SelectAll();
        }

        private void txtPartial_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as TextEdit)?.SelectAll();
        }

        /// <summary>
        /// Must run before setData or any edit handler, since those dereference _parent.
        /// </summary>
        internal void setParent(ucProjectBox parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Shows the permeate split of the pass before the given pass number, whose permeate it
        /// divides (box 1 splits pass 1's permeate ahead of pass 2).
        /// </summary>
        internal void updateProjectInfo(int passNumber, frm__SystemConfiguration configuration)
        {
            // Takes the parent from the configuration form, replacing any parent set through
            // setParent.
            _parent = configuration._parent;
            // passList is indexed with passNumber - 1; for example, passNumber 2 reads
            // passList[1].
            setData(_parent._Project.passList[passNumber - 1].PermeateSplitInfo);
        }

        /// <summary>How the split relates to the next pass: "All", "More" or "Less".</summary>
        internal string _relationMode = "All";

        internal void setRecirculationRelationMode(string mode)
        {
            _relationMode = mode;
        }

        /// <summary>
        /// Hides or shows the whole box, whereas the heading check box toggles only the inner
        /// inputs.
        /// </summary>
        internal void visibleChange(bool value)
        {
            this.Visible = value;
        }

        /// <summary>
        /// Saving on Leave writes the amount once focus moves away, not on each keystroke.
        /// </summary>
        private void txtSimple_Leave(object sender, EventArgs e)
        {
            changeProjectData(ref _permeateSplitInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        private void txtPartial_Leave(object sender, EventArgs e)
        {
            changeProjectData(ref _permeateSplitInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// As with Partial, the typed number is kept and reinterpreted in the newly chosen unit.
        /// </summary>
        private void cbSimple_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeProjectData(ref _permeateSplitInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }
    }
}
