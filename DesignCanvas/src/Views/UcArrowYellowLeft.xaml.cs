using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucArrowYellowLeft.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucArrowYellowLeft : UserControl
    {
        public ucArrowYellowLeft()
        {
            // Static arrow symbol; no click or blink handling here.
            InitializeComponent();
        }
    }
}
