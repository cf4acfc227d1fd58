using System;
using System.Drawing;
using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Design wizard: feed-water source and condition, ion composition, passes and flows, and
    /// energy recovery, one step at a time. Next writes the shown step into the project; the last
    /// step's Finish writes it and refreshes the project box.
    /// </summary>
    public class frm_wizardForm : frmPlainDialog
    {
        internal ucWizardStep3_FeedWaterCondition step3 = new ucWizardStep3_FeedWaterCondition();
        internal ucWizardStep4_IonComposition step4 = new ucWizardStep4_IonComposition();
        internal ucWizardStep5_Congifuration step5 = new ucWizardStep5_Congifuration();
        internal ucWizardStep7_ERD step7 = new ucWizardStep7_ERD();
        private readonly Control[] _steps;
        internal int _index;
        private readonly Panel panelStep = new Panel();
        private readonly Button btnBack = new Button();
        private readonly Button btnNext = new Button();
        private readonly Button btnCancel = new Button();

        public frm_wizardForm()
        {
            _steps = new Control[] { step3, step4, step5, step7 };
            this.Controls.Clear();
            this.Size = new Size(700, 760);
            panelStep.Dock = DockStyle.Fill;
            panelStep.AutoScroll = true;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.Click += (s, e) => this.Close();
            btnNext.Name = "btnNext";
            btnNext.Click += btnNext_Click;
            btnBack.Name = "btnBack";
            btnBack.Text = "Back";
            btnBack.Click += (s, e) => showStep(_index - 1);
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnNext);
            buttons.Controls.Add(btnBack);
            this.Controls.Add(panelStep);
            this.Controls.Add(buttons);
        }

        /// <summary>Starts the wizard again at its first step.</summary>
        internal void setDefault()
        {
            _index = 0;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible && _parent != null)
            {
                Project p = _parent._Project;
                // The ion step reads its project when it gets the project box, so the project comes first.
                step3.setProject(ref p);
                step4.setProject(ref p);
                step5.setProject(ref p);
                step7.setProject(ref p);
                step3.setParent(_parent);
                step4.setParent(_parent);
                step5.setParent(_parent);
                step7.setParent(_parent);
                step4.updateProjectInfo();
                showStep(_index);
            }
            base.OnVisibleChanged(e);
        }

        private void showStep(int index)
        {
            _index = Math.Max(0, Math.Min(index, _steps.Length - 1));
            panelStep.Controls.Clear();
            panelStep.Controls.Add(_steps[_index]);
            btnBack.Enabled = _index > 0;
            btnNext.Text = _index == _steps.Length - 1 ? "Finish" : "Next";
        }

        /// <summary>Writes the shown step into the project; a box that does not parse keeps the step open.</summary>
        internal bool saveStep()
        {
            try
            {
                if (_index == 0) step3.save();
                else if (_index == 1) step4.save();
                else if (_index == 2) step5.save();
                else step7.save();
            }
            catch (FormatException ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            _parent._Project.dataChanged = true;
            return true;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (!saveStep()) return;
            if (_index < _steps.Length - 1)
            {
                showStep(_index + 1);
                return;
            }
            this.Close();
            _parent.updateProjectBoxAllControls();
            _parent.updateControlsProjectInfo();
        }
    }
}
