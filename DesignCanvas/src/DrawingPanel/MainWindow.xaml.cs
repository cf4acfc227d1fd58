using System.Windows;
using System.Windows.Controls;

namespace DrawingPanel
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // Builds the window from its markup, which holds only an empty grid.
            InitializeComponent();
        }
    }
}
