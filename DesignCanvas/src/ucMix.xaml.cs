/*
 * Makes the control blink: a DispatcherTimer ticking every 0.3 seconds swaps Opacity between 1 and
 * 0.5, so one full bright-dim cycle takes 0.6 seconds. startBlink saves the current Visibility and
 * forces the control visible before starting the timer, and stopBlink puts the saved Visibility
 * back and stops the timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace DesignCanvas
{
    /// <summary>
    /// ucMix.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucMix : UserControl
    {
        public ucMix()
        {
            InitializeComponent();

            _timer.Interval = TimeSpan.FromSeconds(0.3);
            _timer.Tick += new EventHandler(_timer_Tick);
            _visibleState = this.Visibility;
        }

        DispatcherTimer _timer = new DispatcherTimer();
        private bool _isShow = true;
        private Visibility _visibleState;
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
            // A second call before stopBlink saves Visible here, so the earlier state cannot be
            // restored.
            _visibleState = this.Visibility;
            this.Visibility = Visibility.Visible;
            _timer.Start();
        }

        public void stopBlink()
        {
            this.Visibility = _visibleState;
            _timer.Stop();
        }
    }
}
