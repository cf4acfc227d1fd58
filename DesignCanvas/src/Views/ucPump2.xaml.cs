using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucPump2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucPump2 : UserControl
    {
        /// <summary>
        /// Pump graphic with labels; it has no code behaviour.
        /// </summary>
        public ucPump2()
        {
            InitializeComponent();
        }
    }
}
