using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucArrowBlueRight.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucArrowBlueRight : UserControl
    {
        /// <summary>
        /// Plain arrow graphic; it has no behaviour beyond its XAML.
        /// </summary>
        public ucArrowBlueRight()
        {
            InitializeComponent();
        }
    }
}
