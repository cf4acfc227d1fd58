using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucFeedWaterIcon.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucFeedWaterIcon : UserControl
    {
        /// <summary>
        /// Plain icon graphic; it has no behaviour beyond its XAML.
        /// </summary>
        public ucFeedWaterIcon()
        {
            InitializeComponent();
        }
    }
}
