using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// forImageInsert.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class forImageInsert : UserControl
    {
        public forImageInsert()
        {
            // Loads only its markup; no click or blink handling here.
            InitializeComponent();
        }
    }
}
