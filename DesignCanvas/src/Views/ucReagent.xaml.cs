/*
 * Shows the target pH and chemical type of one pass, reports clicks by Name through
 * onElementClicked, and can blink by toggling its opacity on a 0.3-second timer.
 */
using QPlusLib;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucReagent.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucReagent : UserControl
    {
        public delegate void clickedHandler(string name);
        public event clickedHandler onElementClicked;
        Visibility _visibleState;

        private Project _project;
        DispatcherTimer _timer = new DispatcherTimer();
        bool _isShow = true;

        public bool _isBlinkNow = false;
        public ucReagent()
        {
            InitializeComponent();
            _timer.Interval = TimeSpan.FromSeconds(0.3);
            _timer.Tick += _timer_Tick;
            _visibleState = this.Visibility;
        }

        private void _timer_Tick(object sender, System.EventArgs e)
        {
            if (_isShow)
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
            // A second startBlink call while blinking stops the blink, so the method acts as a
            // toggle.
            if (_isBlinkNow)
            {
                stopBlink();
                return;
            }

            this.Visibility = Visibility.Visible;
            _visibleState = this.Visibility;

            _timer.Start();
            _isBlinkNow = true;
        }

        public void stopBlink()
        {
            // Stopping hides the control rather than restoring its earlier visibility.
            _visibleState = System.Windows.Visibility.Hidden;
            this.Visibility = _visibleState;
            _timer.Stop();
            _isBlinkNow = false;
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Raised only when a listener is attached.
            if (onElementClicked != null) onElementClicked(this.Name);
        }

        internal void setProject(Project project)
        {
            _project = project;

            // The number after the first underscore in Name is one-based, so a control named
            // "reagent_1" reads pass 0; a Name with no underscore or no number there makes this
            // throw.
            int index = int.Parse(this.Name.Split('_')[1]) - 1;
            lbl_pH.Content = _project.passList[index].Chemical.TargetpH.ToString();
            lblChemicalType.Content = _project.passList[index].Chemical.Chemical.ToString();
        }
    }
}
