/*
 * Code-behind for the CAN channels export view; it only loads the layout and bindings defined in
 * XAML.
 */
using System.Windows.Controls;

namespace TorvoTo.JallaFen.LogConverter.Views.CANChannelsExport
{
    /// <summary>
    /// Interaction logic for CANChannelsExportView.xaml
    /// </summary>
    public partial class CANChannelsExportView : UserControl
    {
        public CANChannelsExportView()
        {
            InitializeComponent();
        }
    }
}
