using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucErd.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucErd : UserControl
    {
        /// <summary>
        /// Energy recovery graphic; it has no code behaviour.
        /// </summary>
        public ucErd()
        {
            InitializeComponent();
        }
    }
}
