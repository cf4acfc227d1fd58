/*
 * Code-behind for the export settings view, which only loads its XAML markup.
 */
using System.Windows.Controls;

namespace TorvoTo.JallaFen.LogConverter.Views
{
    /// <summary>
    /// Interaction logic for ExportSettingsView.xaml
    /// </summary>
    public partial class ExportSettingsView : UserControl
    {
        public ExportSettingsView()
        {
            InitializeComponent();
        }
    }
}
