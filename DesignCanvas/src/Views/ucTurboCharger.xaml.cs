using System.Windows.Controls;
using System.Windows;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucTurboCharger.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucTurboCharger : UserControl
    {
        /// <summary>
        /// Layout only. No project data is bound to this control.
        /// </summary>
        public ucTurboCharger()
        {
            InitializeComponent();
        }
    }
}
