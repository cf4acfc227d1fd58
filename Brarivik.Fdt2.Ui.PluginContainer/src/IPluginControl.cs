using Fdt.Dtm.CommonComponent.Contract;
using Brarivik.Fdt2.Ui.PluginContainer.Container;
using Brarivik.Model.DataModel;
using Brarivik.Model.Ui.ConfigContainer.Plugin;

namespace Brarivik.Fdt2.Ui.PluginContainer
{
    /// <summary>
    /// The container fills in these members so the plugin view can use the toolbar, the
    /// communication channel and logging.
    /// </summary>
    public interface IPluginControl : IContainerUi
    {
        //
        // Summary:
        //     Gets or sets the view title.
        string Title { get; set; }
        //
        // Summary:
        //     Gets or sets the container toolbar button manager.
        ToolbarManager ToolbarManager { get; set; }
        //
        // Summary:
        //     Gets or sets the communication channel of the container
        ContainerCommunication Communication { get; set; }
        //
        // Summary:
        //     Gets or sets the fdt container logger.
        IDtmLogger DtmLogger { get; set; }
    }

    public interface IPluginControlViewModel
    {
        string ViewTitle { get; set; }

        /// <summary>
        /// Passes the device model together with the communication channel, the toolbar manager and
        /// the logger that the view model works with.
        /// </summary>
        void Initialize(IBase_SpecModule module, ContainerCommunication communication, ToolbarManager toolbarManager,
            IDtmLogger dtmLogger);
    }
}
