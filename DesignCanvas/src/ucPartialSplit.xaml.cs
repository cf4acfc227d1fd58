/*
 * Makes the control blink as a toggle and reports left presses on it. Each startBlink call flips
 * the state: when idle it shows the control and starts a 0.3-second timer that swaps Opacity
 * between 1 and 0.5, and when already blinking it calls stopBlink instead. stopBlink always hides
 * the control and clears the blinking flag. A left press on the control raises onElementClicked
 * with the control's Name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace DesignCanvas
{
    /// <summary>
    /// ucPartialSplit.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucPartialSplit : UserControl
    {
        public ucPartialSplit()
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
            // Always Hidden rather than the Visibility before blinking, so the control keeps its
            // layout space but is not drawn.
            _visibleState = Visibility.Hidden;
            this.Visibility = _visibleState;
            _timer.Stop();
            _isBlinkNow = false;
        }

        public delegate void clickedHandler(string name);
        public event clickedHandler onElementClicked;

        /// <summary>
        /// A preview event, so the press is seen before child elements can handle it.
        /// </summary>
        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (onElementClicked != null)
                onElementClicked(this.Name);
        }
    }
}
