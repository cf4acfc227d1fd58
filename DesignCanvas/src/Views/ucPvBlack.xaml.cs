/*
 * Shows and edits the back pressure of one stage of one pass, converting between the stored value
 * and the project's current pressure unit. setParent reads the pass and stage indexes from the
 * parent stage's Name, and setProject then uses them to fill the box, so setParent must run first.
 * Pressing Enter or leaving the box writes the typed value back into the project and raises
 * onElementClicked with ":keyDown". A timer can blink the control by toggling its opacity.
 */
using DevExpress.Xpf.Editors;
using QPlusLib;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DesignCanvas.Views
{
    public partial class ucPvBlack
    {
        private Visibility _visibleState;

        /// <summary>
        /// 이벤트 정의 부분 입니다.
        /// </summary>
        public delegate void clickedHandler(string elementType, string name);
        public event clickedHandler onElementClicked;

        private ucStage _parent;
        private Project _project;

        DispatcherTimer _timer = new DispatcherTimer();
        bool _isShow = true;

        public bool _isBlinkNow = false;
        private int _passIndex = -1;
        /// <summary>
        /// Both indexes stay -1 until setParent parses them.
        /// </summary>
        private int _stageIndex = -1;
        public ucPvBlack()
        {
            InitializeComponent();
            // Each tick flips the opacity, so one full bright-dim cycle takes 0.6 seconds.
            _timer.Interval = TimeSpan.FromSeconds(0.3);
            _timer.Tick += _timer_Tick;
            _visibleState = this.Visibility;
        }

        private void _timer_Tick(object sender, System.EventArgs e)
        {
            if(_isShow)
            {
                this.Opacity = 1.0;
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
            // Calling startBlink while already blinking works as a toggle and stops the blink
            // instead.
            if (_isBlinkNow)
            {
                stopBlink();
                return;
            }

            _visibleState = this.Visibility;
            this.Visibility = System.Windows.Visibility.Visible;
            _timer.Start();
            _isBlinkNow = true;
        }

        public void stopBlink()
        {
            // Stopping always leaves the control hidden, whatever its visibility was before
            // blinking.
            _visibleState = System.Windows.Visibility.Hidden;
            this.Visibility = _visibleState;
            _timer.Stop();
            _isBlinkNow = false;
        }


        internal void setProject(ref Project project)
        {
            _project = project;

            txt_psi.EditValue = Q_Conversion.pressureChangeForPrint(_project.passList[_passIndex].StageList[_stageIndex].backPressurePSI, _project.nowUnit.Pressure,false);
            lblUnitPsi.Content = _project.nowUnit.Pressure.ToString();
            // A pressure shown as "0" hides the control; Hidden still keeps its layout space.
            if (txt_psi.Text == "0")
                this.Visibility = System.Windows.Visibility.Hidden;
            else
                this.Visibility = System.Windows.Visibility.Visible;
        }

        internal void setParent(ucStage p)
        {
            _parent = p;

            // For example, a parent named "pass1_stage2" becomes "1_2", giving pass index 1 and
            // stage index 2; these numbers are used directly as list positions.
            string indexText = p.Name.Replace("pass", "").Replace("stage", "");
            string[] indexParts = indexText.Split('_');

            _passIndex = int.Parse(indexParts[0]);
            _stageIndex = int.Parse(indexParts[1]);
        }

        private void txt_psi_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            System.Console.WriteLine("txt_psi_PreviewLostKeyboardFocus");

            if (onElementClicked != null)
            {
                try
                {
                    // Text that fails to parse or convert stores 0.0; the value is written back
                    // only when a listener is attached.
                    _project.passList[_passIndex].StageList[_stageIndex].backPressurePSI = Q_Conversion.pressureChangeForSave(double.Parse(txt_psi.Text), _project.nowUnit.Pressure);
                }
                catch
                {
                    _project.passList[_passIndex].StageList[_stageIndex].backPressurePSI = 0.0;
                }

                onElementClicked(":keyDown", this.Name);
            }
        }

        private void txt_psi_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (onElementClicked != null)
            {
                // Enter commits the value the same way losing focus does, so either action stores
                // it.
                if (e.Key == Key.Enter)
                {
                    try
                    {
                        _project.passList[_passIndex].StageList[_stageIndex].backPressurePSI = Q_Conversion.pressureChangeForSave(double.Parse(txt_psi.Text), _project.nowUnit.Pressure);
                    }
                    catch
                    {
                        _project.passList[_passIndex].StageList[_stageIndex].backPressurePSI = 0.0;
                    }

                    onElementClicked(":keyDown", this.Name);
                }
                
            }
        }

        private void txt_psi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void txt_psi_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Selecting all on mouse-up lets a click replace the whole value at once.
            txt_psi.SelectAll();
            txt_psi.ReleaseMouseCapture();

        }
    }
}
