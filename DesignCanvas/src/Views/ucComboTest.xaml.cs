using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucComboTest.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucComboTest : UserControl
    {
        /// <summary>
        /// Holds only its XAML content and has no code behaviour.
        /// </summary>
        public ucComboTest()
        {
            InitializeComponent();
        }
    }
}
