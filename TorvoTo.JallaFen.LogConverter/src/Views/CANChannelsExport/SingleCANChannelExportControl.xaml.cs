/*
 * Code-behind for the control that exports a single CAN channel; it does nothing beyond loading
 * its XAML.
 */
using System.Windows.Controls;

namespace TorvoTo.JallaFen.LogConverter.Views.CANChannelsExport
{
    /// <summary>
    /// Interaction logic for SingleCANChannelExportControl.xaml
    /// </summary>
    public partial class SingleCANChannelExportControl : UserControl
    {
        public SingleCANChannelExportControl()
        {
            InitializeComponent();
        }
    }
}
