/*
 * Code-behind for the control that exports a single SENT channel; everything beyond loading its
 * XAML is defined in markup.
 */
using System.Windows.Controls;

namespace TorvoTo.JallaFen.LogConverter.Views.SENTChannelsExport
{
    /// <summary>
    /// Interaction logic for SingleSENTChannelExportControl.xaml
    /// </summary>
    public partial class SingleSENTChannelExportControl : UserControl
    {
        public SingleSENTChannelExportControl()
        {
            InitializeComponent();
        }
    }
}
