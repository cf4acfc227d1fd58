/*
 * Shows and edits the boost pressure of one stage in a project, and blinks like the other canvas
 * elements. setParent takes the pass and stage indexes from the parent stage control's Name.
 * setProject then reads the stored pressure, converts it to the project's current pressure unit
 * for display, and collapses the control when it shows "0". When the text box loses focus or
 * Return is pressed, the typed value is converted back, written to the same stage, and
 * onElementClicked is raised.
 */
using DesignCanvas.Views;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using QPlusLib;
using System.Windows.Threading;
using System.Windows.Media.Animation;


namespace DesignCanvas
{
    /// <summary>
    /// ucPsi.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucPsi : UserControl
    {
        public ucPsi()
        {
            InitializeComponent();

            _timer.Interval = TimeSpan.FromSeconds(0.3);
            _timer.Tick += new EventHandler(_timer_Tick);
            _visibleState = this.Visibility;
        }

        DispatcherTimer _timer = new DispatcherTimer();
        private bool _isShow = true;
        public bool _isBlinkNow = false;
        private Visibility _visibleState;
        private ucStage _parent;
        private Project _project;
        /// <summary>
        /// Both stay -1 until setParent runs, so setProject must be called after setParent.
        /// </summary>
        private int _passIndex = -1;
        private int _stageIndex = -1;

        void _timer_Tick(object sender, EventArgs e)
        {
            if (_isShow)
            {
                this.Opacity = 1;
                _isShow = false;
            }
            else
            {
                this.Opacity = 0.5;
                _isShow = true;
            }
        }
        public void startBlink()
        {
            if (_isBlinkNow)
            {
                stopBlink();
            }
            else
            {
                this.Visibility = Visibility.Visible;
                _visibleState = this.Visibility;
                _timer.Start();
                _isBlinkNow = true;
            }
        }

        public void stopBlink()
        {
            _visibleState = Visibility.Hidden;
            this.Visibility = _visibleState;
            _timer.Stop();
            _isBlinkNow = false;
        }

        public delegate void clickedHandler(string elementType, string name);
        public event clickedHandler onElementClicked;

        /// <summary>
        /// Edits are written back only when onElementClicked has a subscriber; otherwise the typed
        /// text is not saved.
        /// </summary>
        private void txt_psi_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (onElementClicked != null)
            {
                try
                {
                    _project.passList[_passIndex].StageList[_stageIndex].boostPressurePSI = Q_Conversion.pressureChangeForSave(double.Parse(txt_psi.Text), _project.nowUnit.Pressure);
                }
                catch
                {
                    // If the text does not parse or the conversion throws, 0 is stored rather than
                    // the old pressure.
                    _project.passList[_passIndex].StageList[_stageIndex].boostPressurePSI = 0;
                }
                // Raised with the ":keyDown" element type and this control's Name, after the value
                // is stored.
                onElementClicked(":keyDown", this.Name);
            }
        }

        private void txt_psi_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (onElementClicked != null)
            {
                // Only Return commits; it uses the same save-then-raise steps as losing focus, and
                // other keys pass through.
                if (e.Key == Key.Return)
                {
                    try
                    {
                        _project.passList[_passIndex].StageList[_stageIndex].boostPressurePSI = Q_Conversion.pressureChangeForSave(double.Parse(txt_psi.Text), _project.nowUnit.Pressure);
                    }
                    catch
                    {
                        _project.passList[_passIndex].StageList[_stageIndex].boostPressurePSI = 0;
                    }
                    onElementClicked(":keyDown", this.Name);
                }
            }
        }

        internal void setProject(ref Project project)
        {
            this._project = project;
            this.txt_psi.EditValue = Q_Conversion.pressureChangeForPrint(_project.passList[_passIndex].StageList[_stageIndex].boostPressurePSI, _project.nowUnit.Pressure, false);
            this.lblUnitPsi.Content = _project.nowUnit.Pressure.ToString();
            // Only text exactly "0" collapses the control and frees its layout space; any other
            // text shows it.
            if (this.txt_psi.Text == "0")
            {
                this.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.Visibility = Visibility.Visible;
            }
        }

        internal void setParent(ucStage p)
        {
            this._parent = p;
            // For a parent named "pass1_stage2", removing both words leaves "1_2", which splits
            // into pass index 1 and stage index 2; a Name without an underscore-separated number
            // pair throws.
            string indexText = p.Name.Replace("pass", "").Replace("stage", "");
            string[] indexParts = indexText.Split('_');
            _passIndex = int.Parse(indexParts[0]);
            _stageIndex = int.Parse(indexParts[1]);
        }
    }
}
