/*
 * Modal About dialog that fills its label with the executing assembly's version and closes when OK
 * is clicked.
 */
using System.Reflection;
using System.Windows;

namespace TorvoTo.JallaFen.LogConverter.Views
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            version_Label.Content = $"Version: {Assembly.GetExecutingAssembly().GetName().Version}";
        }

        void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
