/*
 * Code-behind for the SENT channels export view; it only loads the layout and bindings defined in
 * XAML.
 */
using System.Windows.Controls;

namespace TorvoTo.JallaFen.LogConverter.Views.SENTChannelsExport
{
    /// <summary>
    /// Interaction logic for SENTChannelsExportView.xaml
    /// </summary>
    public partial class SENTChannelsExportView : UserControl
    {
        public SENTChannelsExportView()
        {
            InitializeComponent();
        }
    }
}
