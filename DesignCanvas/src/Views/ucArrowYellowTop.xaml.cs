using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucArrowYellowTop.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucArrowYellowTop : UserControl
    {
        /// <summary>
        /// Plain arrow graphic; it has no behaviour beyond its XAML.
        /// </summary>
        public ucArrowYellowTop()
        {
            InitializeComponent();
        }
    }
}
