/*
 * Code-behind for a canvas user control that only loads its XAML layout and leaves the
 * image-failure handler empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucCanvas.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucCanvas : UserControl
    {
        public ucCanvas()
        {
            this.InitializeComponent();
        }

        private void image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }
    }
}
