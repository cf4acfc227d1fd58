using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucNumber.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucNumber : UserControl
    {
        /// <summary>
        /// Shows a number label and has no code behaviour.
        /// </summary>
        public ucNumber()
        {
            InitializeComponent();
        }
    }
}
