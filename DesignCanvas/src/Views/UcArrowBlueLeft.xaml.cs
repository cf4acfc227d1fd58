using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucArrowBlueLeft.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucArrowBlueLeft : UserControl
    {
        public ucArrowBlueLeft()
        {
            // Static arrow symbol; no click or blink handling here.
            InitializeComponent();
        }
    }
}
