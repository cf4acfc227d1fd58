using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucBtnRemoveElement.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucBtnRemoveElement : UserControl
    {
        /// <summary>
        /// Plain button graphic; it has no behaviour beyond its XAML.
        /// </summary>
        public ucBtnRemoveElement()
        {
            InitializeComponent();
        }
    }
}
